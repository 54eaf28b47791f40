using System.Xml;

namespace BravoRa.Engine.EventControl.EventTypes
{
    /// <summary>
    /// Shows a line of dialogue in the HUD's dialogue box for a time.
    /// </summary>
    public class DialogueEvent : GameEvent
    {
        public string speaker;
        public string text;
        public int time;

        public DialogueEvent(XmlNode node)
            : base(node)
        {
            this.speaker = node.Attributes["speaker"].Value;
            this.text = node.Attributes["text"].Value;
            this.time = int.Parse(node.Attributes["time"].Value);
        }

        public override void FireEvent()
        {
            BravoRaEngine.HUD.DisplayDialog(null, this.speaker, this.text, this.time);
            this.isFinished = true;
        }
    }
}
