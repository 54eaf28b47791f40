/*
 * A screen object that carries one float value and marks itself as DisplayType.VALUE.
 */
namespace BravoRa.Engine.UserInterface
{
    public class ValueDisplay : ScreenObject
    {
        public float value;

        public ValueDisplay()
        {
            type = DisplayType.VALUE;

        }

    }


}
