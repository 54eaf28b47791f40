/*
 * Wraps one analog input (left stick, right stick, left trigger or right trigger) and forwards its
 * value to the single handler given at construction, no more than once per timer interval. Update
 * is called with the current gamepad state; once more than the interval has passed, it restarts
 * the stopwatch and raises either the stick event with a scaled, squared deflection vector or the
 * trigger event with the raw trigger value. The object library and menu system travel by reference
 * inside the event arguments so handlers can act on them. Which event fires depends only on
 * controlType, and an event with no handler is skipped.
 */
using System;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Stream;
using Xclna.Xna.Animation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Menus;

namespace BravoRa.Engine.Controllers {
    public class XboxAnalogControl {
        public delegate void OnStickHandler(ControllerVec2EventArgs args);
        public delegate void OnTriggerHandler(ControllerFloatEventArgs args);

        private event OnStickHandler stick;

        private event OnTriggerHandler trigger;

        public Enums_Engine.XboxAnalogControlType controlType;

        /// <summary>
        /// Applied after the deflection is squared, so full deflection of 1.0 on an axis yields
        /// 0.03.
        /// </summary>
        private float GAMEPAD_ROTATION_SCALE_Y = 0.03f;
        private float GAMEPAD_ROTATION_SCALE_X = 0.03f;

        private Stopwatch controlTimer = new Stopwatch();
        /// <summary>
        /// Default of 100 ms, replaced by timerValue in both constructors.
        /// </summary>
        private int KEY_TIMER_MAX_MILLI = 100;

        public XboxAnalogControl(Enums_Engine.XboxAnalogControlType type, OnStickHandler onStickHandler, int timerValue) {
            this.controlType = type;
            this.controlTimer.Start();
            this.KEY_TIMER_MAX_MILLI = timerValue;
            stick += onStickHandler;
        }

        public XboxAnalogControl(Enums_Engine.XboxAnalogControlType type, OnTriggerHandler onTriggerHandler, int timerValue) {
            this.controlType = type;
            this.controlTimer.Start();
            this.KEY_TIMER_MAX_MILLI = timerValue;
            trigger += onTriggerHandler;
        }

        public void Update(GamePadState gamePadState, ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem) {
            // The stopwatch restarts whenever the interval has passed, even if no handler runs, so
            // handlers fire at most once per interval regardless of how often Update is called.
            if (this.controlTimer.ElapsedMilliseconds > this.KEY_TIMER_MAX_MILLI) {
                this.controlTimer.Reset();
                this.controlTimer.Start();
                if (this.controlType == Enums_Engine.XboxAnalogControlType.LEFT_STICK) {
                    if (stick != null) {
                        // Dividing by the absolute value gives the sign of the deflection, which
                        // squaring below would otherwise lose; for example X = -0.5 gives XDir =
                        // -1.
                        int XDir = (int)(gamePadState.ThumbSticks.Left.X / Math.Abs(gamePadState.ThumbSticks.Left.X));
                        int YDir = (int)(gamePadState.ThumbSticks.Left.Y / Math.Abs(gamePadState.ThumbSticks.Left.Y));
                        Vector2 vec;
                        // Squaring gives finer control near the centre: X = 0.5 gives 0.03 * 0.25
                        // * 1 = 0.0075, while X = -1 gives -0.03.
                        vec = new Vector2(
                            this.GAMEPAD_ROTATION_SCALE_X * (gamePadState.ThumbSticks.Left.X * gamePadState.ThumbSticks.Left.X) * XDir,
                            this.GAMEPAD_ROTATION_SCALE_Y * (gamePadState.ThumbSticks.Left.Y * gamePadState.ThumbSticks.Left.Y) * YDir);
                        stick(new ControllerVec2EventArgs(vec, ref objectLibrary, ref menuSystem));
                    }
                }
                else if (this.controlType == Enums_Engine.XboxAnalogControlType.RIGHT_STICK) {
                    if (stick != null) {
                        // Same sign-and-square mapping as the left stick, using the right stick's
                        // axes.
                        int XDir = (int)(gamePadState.ThumbSticks.Right.X / Math.Abs(gamePadState.ThumbSticks.Right.X));
                        int YDir = (int)(gamePadState.ThumbSticks.Right.Y / Math.Abs(gamePadState.ThumbSticks.Right.Y));
                        Vector2 vec;
                        vec = new Vector2(
                           this.GAMEPAD_ROTATION_SCALE_X * (gamePadState.ThumbSticks.Right.X * gamePadState.ThumbSticks.Right.X) * XDir,
                           this.GAMEPAD_ROTATION_SCALE_Y * (gamePadState.ThumbSticks.Right.Y * gamePadState.ThumbSticks.Right.Y) * YDir);
                        stick(new ControllerVec2EventArgs(vec, ref objectLibrary, ref menuSystem));
                    }
                }
                else if (this.controlType == Enums_Engine.XboxAnalogControlType.LEFT_TRIGGER) {
                    if (trigger != null) {
                        // The trigger value is passed unscaled, in the 0 to 1 range that XNA
                        // reports.
                        trigger(new ControllerFloatEventArgs(gamePadState.Triggers.Left, ref objectLibrary, ref menuSystem));
                    }
                }
                else if (this.controlType == Enums_Engine.XboxAnalogControlType.RIGHT_TRIGGER) {
                    if (trigger != null) {
                        trigger(new ControllerFloatEventArgs(gamePadState.Triggers.Right, ref objectLibrary, ref menuSystem));
                    }
                }
            }
        }
        
    } //end XboxAnalogControl Class
} //end Controllers Namespace
