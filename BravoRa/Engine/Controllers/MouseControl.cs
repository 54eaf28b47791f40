/*
 * Turns raw mouse state into one kind of game callback: motion, a left, right or middle button
 * press, or a scroll step. Each instance is built with one handler and a ControlType. Update is
 * meant to be called every frame with the current MouseState, and a stopwatch throttles it so
 * input is examined only after more than the configured number of milliseconds has passed. Motion
 * mode reads the cursor's offset from the window centre and snaps the cursor back there, so each
 * check reports only the movement since the last one. The object and menu libraries are passed by
 * ref into the event arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;
using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Controllers
{
    public class MouseControl
    {
        public delegate void OnClickHandler(ControllerBoolEventArgs args);
        public delegate void OnMotionHandler(ControllerVec2EventArgs args);
        public delegate void OnScrollHandler(ControllerIntEventArgs args);

        /// <summary>
        /// Converts the pixel offset from the window centre into the motion vector: an offset of 40
        /// pixels gives 0.2.
        /// </summary>
        private float MOUSE_ROTATION_SCALE = 0.005f;

        private event OnClickHandler click;
        private event OnMotionHandler motion;
        private event OnScrollHandler scroll;

        private float lastMouseX;
        private float lastMouseY;
        /// <summary>
        /// Minimum gap between checks, replaced by each constructor's timerValue. Update needs
        /// strictly more elapsed milliseconds, so a value of 10 means at least 11 ms between
        /// reports.
        /// </summary>
        private int KEY_TIMER_MAX_MILLI = 10;
        private int lastMouseWheelPos = 0;
        /// <summary>
        /// Selects which branch of Update runs. It must match the handler kind given to the
        /// constructor, because only that event gets a subscriber: a click handler paired with
        /// ControlType.ScrollWheel never fires.
        /// </summary>
        public Enums_Engine.ControlType controlType;

        private Stopwatch controlTimer = new Stopwatch();


        private int windowHeight, windowWidth;


        /// <summary>
        /// The stopwatch starts here, so the first check can only happen once timerValue
        /// milliseconds have passed.
        /// </summary>
        public MouseControl(Enums_Engine.ControlType type, OnClickHandler onClickHandler, int timerValue)
        {
            controlType = type;
            this.click += new OnClickHandler(onClickHandler.Invoke);

            controlTimer.Start();
            KEY_TIMER_MAX_MILLI = timerValue;
        }
        public MouseControl(Enums_Engine.ControlType type, OnMotionHandler onMotionHandler, int timerValue)
        {
            controlType = type;
            this.motion += new OnMotionHandler(onMotionHandler.Invoke);

            controlTimer.Start();
            KEY_TIMER_MAX_MILLI = timerValue;


            lastMouseX = Mouse.GetState().X;
            lastMouseY = Mouse.GetState().Y;
        }

        public MouseControl(Enums_Engine.ControlType type, OnScrollHandler onScrollHandler, int timerValue)
        {
            controlType = type;
            this.scroll += new OnScrollHandler(onScrollHandler.Invoke);

            controlTimer.Start();
            KEY_TIMER_MAX_MILLI = timerValue;


            // Captures the wheel's current value so that scrolling done before this control
            // existed is not reported as a step on the first Update.
            lastMouseWheelPos = Mouse.GetState().ScrollWheelValue;
        }


        public void Update(MouseState mouseState, ref BravoRa.Engine.ObjectLib.ObjectLibrary objectLibrary, ref BravoRa.Engine.Menus.MenuSystem menuSystem)
        {
            if (controlTimer.ElapsedMilliseconds > KEY_TIMER_MAX_MILLI)
            {
                controlTimer.Reset();
                controlTimer.Start();

                // The client size is read again on each check, so a resized window moves the
                // centre used below.
                windowHeight = Statics_Stream.RenderSettings.clientHeight;
                windowWidth = Statics_Stream.RenderSettings.clientWidth;

                if (controlType == Enums_Engine.ControlType.Motion)
                {
                    // Skips the check when the cursor touches or leaves the window edge. X must
                    // lie in 1..width-2 and Y in 1..height-2.
                    if (mouseState.X > 0 && mouseState.X < windowWidth - 1 && mouseState.Y > 0 && mouseState.Y < windowHeight - 1)
                    {
                        // Integer division picks the centre. For an 800x600 window with the cursor
                        // at (420, 280), diffX is 20 and diffY is -20. The vector is (0.1, 0.1),
                        // because Y is negated so that moving up is positive.
                        float diffX = (float)mouseState.X - windowWidth / 2;
                        float diffY = (float)mouseState.Y - windowHeight / 2;

                        Vector2 vec = new Vector2(MOUSE_ROTATION_SCALE * diffX, -MOUSE_ROTATION_SCALE * diffY);
                        ControllerVec2EventArgs hold = new ControllerVec2EventArgs(vec, ref objectLibrary, ref menuSystem);


                        // Recentring means the next check measures only fresh movement. Without it
                        // the offset would keep growing, and the cursor could reach the edge,
                        // where motion reports stop.
                        Mouse.SetPosition(windowWidth / 2, windowHeight / 2);
                        if (motion != null)
                        {
                            motion(hold);
                        }

                    }
                }
                else if (controlType == Enums_Engine.ControlType.LeftButton)
                {
                    // Fires while the button is held, not only when it is first pressed, so a held
                    // button repeats once per timer period.
                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        controlTimer.Reset();
                        controlTimer.Start();
                        if (click != null)
                        {
                            click(new ControllerBoolEventArgs(true, ref objectLibrary, ref menuSystem));
                        }
                    }
                }
                else if (controlType == Enums_Engine.ControlType.RightButton)
                {
                    if (mouseState.RightButton == ButtonState.Pressed)
                    {
                        controlTimer.Reset();
                        controlTimer.Start();
                        if (click != null)
                        {
                            click(new ControllerBoolEventArgs(true, ref objectLibrary, ref menuSystem));
                        }
                    }
                }
                else if (controlType == Enums_Engine.ControlType.MiddleButton)
                {
                    if (mouseState.MiddleButton == ButtonState.Pressed)
                    {
                        controlTimer.Reset();
                        controlTimer.Start();
                        if (click != null)
                        {
                            click(new ControllerBoolEventArgs(true, ref objectLibrary, ref menuSystem));
                        }
                    }
                }
                else if (controlType == Enums_Engine.ControlType.ScrollWheel)
                {
                    if (mouseState.ScrollWheelValue != lastMouseWheelPos)
                    {
                        controlTimer.Reset();
                        controlTimer.Start();
                        int dir;

                        // Only the sign of the change is reported: a move from 120 to 360 gives
                        // one step of 1.
                        if (mouseState.ScrollWheelValue > lastMouseWheelPos)
                        {
                            dir = 1;
                        }
                        else
                        {
                            dir = -1;
                        }
                        lastMouseWheelPos = mouseState.ScrollWheelValue;
                        if (scroll != null)
                        {
                            scroll(new ControllerIntEventArgs(dir, ref objectLibrary, ref menuSystem));
                        }
                    }
                }
            }// if reset timer

        }//update
    }//class
}//namespace
