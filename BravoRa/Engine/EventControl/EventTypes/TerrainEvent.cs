using System.Xml;

using Microsoft.Xna.Framework;

using BravoRa.Engine.Globals;
using BravoRa.Engine.Utilities;

namespace BravoRa.Engine.EventControl.EventTypes
{
    /// <summary>
    /// Queues a terrain stroke with the MajikWand, from (startX, startZ) to (endX, endZ) in
    /// terrain grid units; type is EQUALTO or ADDITIVE. The handler's shared ID is the number of
    /// milliseconds between the steps of the stroke.
    /// </summary>
    public class TerrainEvent : GameEvent
    {
        public int sharedID;
        public float value;
        public int radius;
        public Vector3 startPos;
        public Vector3 endPos;
        public Enums_Engine.TerrainModType type;

        public TerrainEvent(XmlNode node, int sharedID)
            : base(node)
        {
            this.sharedID = sharedID;
            this.value = float.Parse(node.Attributes["value"].Value);
            this.radius = int.Parse(node.Attributes["radius"].Value);
            this.startPos = new Vector3(float.Parse(node.Attributes["startX"].Value), 0, float.Parse(node.Attributes["startZ"].Value));
            this.endPos = new Vector3(float.Parse(node.Attributes["endX"].Value), 0, float.Parse(node.Attributes["endZ"].Value));
            this.type = (Enums_Engine.TerrainModType)System.Enum.Parse(typeof(Enums_Engine.TerrainModType), node.Attributes["type"].Value);
        }

        public override void FireEvent()
        {
            MajikWand.TerrainMod(new TerrainModRequest(this.sharedID, this.value, this.startPos, this.endPos, this.radius, this.type));
            this.isFinished = true;
        }
    }
}
