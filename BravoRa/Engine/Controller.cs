/*
 * Routes one player's input to registered control handlers. A constructor fixes the device mix,
 * and the Add overloads file keyboard, mouse, analog-stick and gamepad-button handlers into
 * separate lists. Each Update call polls the gamepad for this player's index, plus the keyboard
 * and mouse. Unless the engine is paused, it then hands each snapshot to its handlers in the order
 * keyboard, mouse, analog, digital. The snapshots live in static fields shared by every instance.
 * A static helper flags human players to stop rumbling.
 */
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;
using BravoRa.Engine.Globals;
using BravoRa.Stream;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Utilities.RSS;

using BravoRa.Engine.Controllers;
using BravoRa.Engine.Menus;
using BravoRa.Engine.UserInterface;

namespace BravoRa.Engine
{
    public class Controller
    {
        /// <summary>
        /// Value answering the question "which player does this instance of a Controller class belong to?"
        /// </summary>
        public PlayerIndex playerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }
        private PlayerIndex _playerIndex;
        public int playerNumber
        {
            get { return _playerNumber; }
            set { _playerNumber = value; }
        }
        private int _playerNumber;
        /// <summary>
        /// Starts as NONE, and each constructor overwrites it with PC_ONLY, XBOX_ONLY or
        /// PC_AND_XBOX.
        /// </summary>
        public Enums_Engine.ControllerType playerControllerType = Enums_Engine.ControllerType.NONE;

        /// <summary>
        /// These are static, so all Controller instances share and overwrite them. After any Update
        /// they hold that call's poll, including the gamepad state of whichever player updated
        /// last.
        /// </summary>
        public static KeyboardState keyboardState;
        public static GamePadState gamePadState;
        public static MouseState mouseState;

        /// <summary>
        /// Each list is walked in insertion order during Update. Add does not reject duplicates, so
        /// a handler added twice runs twice.
        /// </summary>
        private List<KeyboardControl> keyboardControls = new List<KeyboardControl>();
        private List<XboxAnalogControl> xboxAnalogControls = new List<XboxAnalogControl>();
        private List<XboxDigitalControl> xboxDigitalControls = new List<XboxDigitalControl>();
        private List<MouseControl> mouseControls = new List<MouseControl>();

        /// <summary>
        /// PC-only setup: the player number is also cast to a PlayerIndex, so 0 maps to
        /// PlayerIndex.One. Because the snapshots are static, building any controller resets them
        /// for all instances.
        /// </summary>
        public Controller(int player)
        {
            playerNumber = player;
            playerIndex = (PlayerIndex)player;
            mouseState = new MouseState();
            keyboardState = new KeyboardState();
            playerControllerType = Enums_Engine.ControllerType.PC_ONLY;
        }

        public Controller(PlayerIndex pIndex)
        {
            // The number is the enum's integer value minus one. Since XNA's PlayerIndex.One is 0,
            // PlayerIndex.Two yields 0 here.
            playerNumber = (int)pIndex - 1;
            playerIndex = pIndex;
            gamePadState = new GamePadState();
            playerControllerType = Enums_Engine.ControllerType.XBOX_ONLY;
        }

        public Controller(int player, PlayerIndex pIndex)
        {
            playerNumber = player;
            playerIndex = pIndex;
            keyboardState = new KeyboardState();
            gamePadState = new GamePadState();
            mouseState = new MouseState();
            playerControllerType = Enums_Engine.ControllerType.PC_AND_XBOX;
        }

        /// <summary>
        /// Nothing checks that a handler's device matches playerControllerType.
        /// </summary>
        public void Add(KeyboardControl control)
        {
            keyboardControls.Add(control);
        }

        public void Add(XboxAnalogControl control)
        {
            xboxAnalogControls.Add(control);
        }

        public void Add(XboxDigitalControl control)
        {
            xboxDigitalControls.Add(control);
        }

        public void Add(MouseControl control)
        {
            mouseControls.Add(control);
        }
        /// <summary>
        /// Updates the state of a <see cref="Controller"/>.
        /// </summary>
        /// <param name="objectLibrary">Controller for all aspects of the game world.</param>
        /// <param name="menuSystem">System for tracking state of game menus.</param>
        public void Update(ref ObjectLibrary objectLibrary, ref MenuSystem menuSystem)
        {
            // All three devices are polled on every call, whatever the controller type, so the
            // shared snapshots refresh before any handler runs.
            gamePadState = GamePad.GetState(playerIndex);
            keyboardState = Keyboard.GetState();
            mouseState = Mouse.GetState();

            // While the state is GAME_PAUSE the snapshots still refresh, but no registered handler
            // sees them.
            if (Statics_Engine.SystemSettings.gameState != Enums_Engine.EngineState.GAME_PAUSE)
            {
                for (int i = 0; i < keyboardControls.Count; i++)
                    keyboardControls[i].Update(keyboardState, ref objectLibrary, ref menuSystem);
                for (int i = 0; i < mouseControls.Count; i++)
                    mouseControls[i].Update(mouseState, ref objectLibrary, ref menuSystem);
                for (int i = 0; i < xboxAnalogControls.Count; i++)
                    xboxAnalogControls[i].Update(gamePadState, ref objectLibrary, ref menuSystem);
                for (int i = 0; i < xboxDigitalControls.Count; i++)
                    xboxDigitalControls[i].Update(gamePadState, ref objectLibrary, ref menuSystem);
            }
        }


        /// <summary>
        /// Sets stopRumble on each non-null human. Nothing happens if the library, its humans list
        /// or its bots list is null, and the bots themselves are never touched.
        /// </summary>
        public static void StopRumble(ObjectLibrary objectLibrary)
        {
            if (objectLibrary != null && objectLibrary.humans != null && objectLibrary.bots != null)
            {
                for (int i = 0; i < objectLibrary.humans.Count; i++)
                {
                    if (objectLibrary.humans[i] != null)
                        objectLibrary.humans[i].stopRumble = true;
                }
            }
        }
    }
}
