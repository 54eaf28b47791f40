/*
 * Binds one keyboard key to a handler. Update raises the handler when it sees the key down and
 * more than timerValue ms have passed since construction or since the last firing, so a held key
 * repeats about once per interval.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace BravoRa.Engine.Controllers
{
    /// <summary>
    /// One keyboard key bound to a handler, raised at most once per timer interval while the key
    /// is down.
    /// </summary>
    public class KeyboardControl
    {
        public delegate void OnClickHandler(ControllerBoolEventArgs args);
        private event OnClickHandler click;
        private Keys key;
        private int KEY_TIMER_MAX_MILLI = 100;

        private Stopwatch controlTimer = new Stopwatch();

        public KeyboardControl(Keys keyboardKey, OnClickHandler onClickHandler, int timerValue)
        {
            key = keyboardKey;
            this.click += new OnClickHandler(onClickHandler.Invoke);

            controlTimer.Start();
            // The timer is already running before the interval is set, so a key held from the
            // start fires on the first Update after timerValue ms.
            KEY_TIMER_MAX_MILLI = timerValue;
        }

        public void Update(KeyboardState keyboardState, ref BravoRa.Engine.ObjectLib.ObjectLibrary objectLibrary, ref BravoRa.Engine.Menus.MenuSystem menuSystem)
        {
            // Strictly greater: with timerValue 100, a firing comes no sooner than 101 ms after
            // the previous one, and a quick release and press inside that window is ignored.
            if (controlTimer.ElapsedMilliseconds > KEY_TIMER_MAX_MILLI)
            {
                if (keyboardState.IsKeyDown(key))
                {
                    // The count restarts only on a firing, so time with the key up still counts
                    // toward the next firing.
                    controlTimer.Reset();
                    controlTimer.Start();
                    if (click != null)
                    {
                        click(new ControllerBoolEventArgs(true, ref objectLibrary, ref menuSystem));
                    }
                }
            }
        }
    }
}
