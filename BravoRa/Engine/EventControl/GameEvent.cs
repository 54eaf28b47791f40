using System.Xml;

namespace BravoRa.Engine.EventControl
{
    /// <summary>
    /// A scripted event of the events file, with the game conditions that trigger it: a coin
    /// count, a sanity value, the last node visited and, for AI events, its place in the AI
    /// sequence. A coin or sanity threshold of -1 and a node of 0 mean "any". The handler also
    /// keeps one GameEvent as the current game conditions.
    /// </summary>
    public class GameEvent
    {
        public string _typeID;
        public int _triggerCoins = -1;
        public int _triggerSanity = -1;
        public int _lastNodeVisited = 0;
        public int _trigger_ID = 0;
        public bool isFinished = false;

        public int triggerSanity
        {
            get { return this._triggerSanity; }
            set { _triggerSanity = value; }
        }

        /// <summary>
        /// The current game conditions: no coins, sanity or node yet, the AI sequence at 0.
        /// </summary>
        public GameEvent()
        {
            this._triggerCoins = 0;
            this._triggerSanity = 0;
        }

        /// <summary>
        /// typeID is required; a missing threshold keeps its "any" value.
        /// </summary>
        public GameEvent(XmlNode node)
        {
            this._typeID = node.Attributes["typeID"].Value;
            if (node.Attributes["triggerCoins"] != null)
                this._triggerCoins = int.Parse(node.Attributes["triggerCoins"].Value);
            if (node.Attributes["triggerSanity"] != null)
                this._triggerSanity = int.Parse(node.Attributes["triggerSanity"].Value);
            if (node.Attributes["lastNodeVisited"] != null)
                this._lastNodeVisited = int.Parse(node.Attributes["lastNodeVisited"].Value);
            if (node.Attributes["trigger_ID"] != null)
                this._trigger_ID = int.Parse(node.Attributes["trigger_ID"].Value);
        }

        public virtual void FireEvent()
        {
            this.isFinished = true;
        }
    }
}
