using System.Xml;

using Microsoft.Xna.Framework;

using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;

namespace BravoRa.Engine.EventControl.EventTypes
{
    /// <summary>
    /// Spawns the bot botIndex at (x, z) in world units, on the terrain. AI events fire in the
    /// order of their trigger_ID.
    /// </summary>
    public class AIEvent : GameEvent
    {
        public int botIndex;
        public float x;
        public float z;

        public AIEvent(XmlNode node)
            : base(node)
        {
            this.botIndex = int.Parse(node.Attributes["botIndex"].Value);
            this.x = float.Parse(node.Attributes["x"].Value);
            this.z = float.Parse(node.Attributes["z"].Value);
        }

        public override void FireEvent()
        {
            ObjectLibrary objectLibrary = BravoRaEngine.objectLibrary;
            float y = objectLibrary.terrain.GetTerrainHeight(this.x / Statics_Engine.TerrainSettings.terrainScaleFactor, this.z / Statics_Engine.TerrainSettings.terrainScaleFactor);
            objectLibrary.bots[this.botIndex].spawnPosition = new Vector3(this.x, y, this.z);
            objectLibrary.bots[this.botIndex].SpawnPlayer();
            this.isFinished = true;
        }
    }
}
