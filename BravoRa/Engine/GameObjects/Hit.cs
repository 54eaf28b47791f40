/*
 * Value type holding one hit's position, integer type, rotation and step.
 */
using Microsoft.Xna.Framework;

namespace BravoRa.Engine.GameObjects
{
    public struct Hit
    {
        public Vector3 POI;
        public int type;
        public Quaternion pitchyaw;
        public float step;
    }
}
