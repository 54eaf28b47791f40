/*
 * Event that hides every arrow object and then shows only the arrows named by its two IDs, or the
 * whole inclusive span between them when isRange is set. The arrows are gathered once, in the
 * constructor, by model path from the object library; FireEvent toggles their toDraw flags and
 * marks the event finished.
 */
using System.Collections.Generic;
using System.Xml;

using BravoRa.Engine.GameObjects;

namespace BravoRa.Engine.EventControl.EventTypes
{
    public class FogOfWarEvent : GameEvent
    {
        public int _nameID;
        public int _nameID2;
        public bool _isRange;
        public int nameID
        {
            get { return this._nameID; }
            set { _nameID = value; }
        }
        public int nameID2
        {
            get { return this._nameID2; }
            set { _nameID2 = value; }
        }
        public bool isRange
        {
            get { return this._isRange; }
            set { _isRange = value; }
        }

        /// <summary>
        /// Snapshot of the arrow objects in the library when the event is built; objects added to
        /// the library later are not affected by this event.
        /// </summary>
        private List<GameObject> objectList = new List<GameObject>();

        public FogOfWarEvent(XmlNode node)
            : base(node)
        {
            // All three attributes are required: a missing one makes the indexer return null and
            // reading Value throws, and int.Parse or bool.Parse throw on text that does not parse.
            this.nameID = int.Parse(node.Attributes["objectID"].Value);
            this.nameID2 = int.Parse(node.Attributes["objectID2"].Value);
            this.isRange = bool.Parse(node.Attributes["isRange"].Value);

            foreach (GameObject x in BravoRaEngine.objectLibrary.gameObjectList)
            {
                if (x.model == "Content/_models/arrow")
                {
                    objectList.Add(x);
                }
            }
        }

        public override void FireEvent()
        {
            foreach (GameObject x in objectList)
            {
                x.toDraw = false;
            }

            // When nameID2 is below nameID the range loop runs zero times, and only the two exact
            // matches below are shown.
            if (this.isRange)
            {
                // The range is inclusive and goes by arrow names: 3 and 5 show arrows 3, 4 and 5.
                for (int x = this.nameID; x < this.nameID2 + 1; x++)
                {
                    objectList.FindAll(arrow => int.Parse(arrow.name) == x).ForEach(arrow => arrow.toDraw = true);
                }
            }

            // This loop runs even when isRange is false, so with IDs 3 and 5 and no range only
            // arrows 3 and 5 are shown.
            for (int i = 0; i < objectList.Count; i++)
            {
                // Arrow names must parse as integers. A match shows that arrow.
                if (int.Parse(objectList[i].name) == this.nameID)
                {
                    objectList[i].toDraw = true;
                }
                if (int.Parse(objectList[i].name) == this.nameID2)
                {
                    objectList[i].toDraw = true;
                }
            }

            this.isFinished = true;
        }
    }
}
