/*
 * Polls one gamepad button and calls its click handler while the button is held. Update is called
 * each frame with the current GamePadState, and a stopwatch limits reports to at most one per
 * period longer than the configured milliseconds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace BravoRa.Engine.Controllers
{
    public class XboxDigitalControl
    {
        public delegate void OnClickHandler(ControllerBoolEventArgs args);
        private event OnClickHandler click;
        private Buttons button;
        private int KEY_TIMER_MAX_MILLI = 100;

        private Stopwatch controlTimer = new Stopwatch();



        public XboxDigitalControl(Buttons xboxbutton, OnClickHandler onClickHandler, int timerValue)
        {
            button = xboxbutton;
            this.click += new OnClickHandler(onClickHandler.Invoke);

            controlTimer.Start();
            KEY_TIMER_MAX_MILLI = timerValue;
        }


        public void Update(GamePadState gamePadState, ref BravoRa.Engine.ObjectLib.ObjectLibrary objectLibrary, ref BravoRa.Engine.Menus.MenuSystem menuSystem)
        {
            // The timer restarts on every check once the period has passed, whether or not the
            // button is down, so a held button repeats once per period.
            if (controlTimer.ElapsedMilliseconds > KEY_TIMER_MAX_MILLI)
            {
                controlTimer.Reset();
                controlTimer.Start();

                if (gamePadState.IsButtonDown(button))
                {
                    if (click != null)
                    {
                        click(new ControllerBoolEventArgs(true, ref objectLibrary, ref menuSystem));
                    }
                }
            }

        }
    }
}
