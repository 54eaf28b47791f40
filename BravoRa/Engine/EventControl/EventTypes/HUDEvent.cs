/*
 * Sets the visible flag of every HUD image display and text display whose name equals nameID, then
 * marks the event finished.
 */
using System.Xml;

namespace BravoRa.Engine.EventControl.EventTypes
{
    /// <summary>
    /// Shows or hides the HUD images and texts named nameID.
    /// </summary>
    public class HUDEvent : GameEvent
    {
        public string nameID;
        public bool visible;

        public HUDEvent(XmlNode node)
            : base(node)
        {
            this.nameID = node.Attributes["nameID"].Value;
            // bool.Parse accepts only "true" or "false", in any case; any other text throws.
            this.visible = bool.Parse(node.Attributes["visible"].Value);
        }

        public override void FireEvent()
        {
            // Both lists are searched in full: duplicate names all change, and a name that matches
            // nothing still lets the event finish.
            foreach (UserInterface.ImageDisplay image in BravoRaEngine.HUD.imageDisplays)
            {
                if (image.name == this.nameID)
                    image.visible = this.visible;
            }
            foreach (UserInterface.TextDisplay text in BravoRaEngine.HUD.textDisplays)
            {
                if (text.name == this.nameID)
                    text.visible = this.visible;
            }
            this.isFinished = true;
        }
    }
}
