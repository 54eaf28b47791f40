namespace BravoRa.Engine.UserInterface
{
    /// <summary>
    /// A line of text on the HUD, found by its name.
    /// </summary>
    public class TextDisplay : ScreenObject
    {
        public string name;

        public TextDisplay()
        {
            type = DisplayType.TEXT;
        }
    }
}
