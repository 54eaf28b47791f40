using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Globals;
using Microsoft.Xna.Framework;
using BravoRa.Game.Controllers;


namespace BravoRa.Engine.Controllers
{
    public class ControllerManager
    {
        /*
         * @desc:	every time we run update, we want the engine to see if there are new controllers that are connected.
		 *			we also want to check if all the current controllers are still connected. If there are no controllers
		 *			connected, then the keyboard and mouse control the player. If a controller is connected, then the 
		 *			keyboard and pc no longer control the player.
		 * @param:	objectLibrary - is used to load a new player if there all controllers are disconnected
        */
        public static void CheckForControllers(ObjectLibrary objectLibrary)
        {
            List<PlayerIndex> connectedControllers = CheckControllersAreStillConnected();

            // Only pads not already tracked are added, so a pad is never registered twice.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (connectedControllers.Contains(i) == false)
                {

                    if (GamePad.GetState(i).IsConnected == true)
                    {
                        BravoRaEngine.gameControllers.Add(new GameController(i));
                        BravoRaEngine.menuControllers.Add(new MenuController(i));
                        Statics_Engine.SystemSettings.TOTAL_PLAYERS++;
                        Stream.Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                    }
                }
            }
            // With no players, a keyboard and mouse controller is made for player 0, added only if
            // the list is empty.
            if (Statics_Engine.SystemSettings.TOTAL_PLAYERS == 0)//if there are no controllers, the player needs to be controlled with keyboard and mouse
            {
                if (BravoRaEngine.gameControllers.Count == 0)
                {
                    BravoRaEngine.gameControllers.Add(new GameController(Statics_Engine.SystemSettings.TOTAL_PLAYERS));
                    BravoRaEngine.menuControllers.Add(new MenuController(Statics_Engine.SystemSettings.TOTAL_PLAYERS));
                }
                Statics_Engine.SystemSettings.TOTAL_PLAYERS++;
                Stream.Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                // Needs at least one human in the library; the first human's health and manna are
                // reset.
                objectLibrary.humans[0].health = 100;
                objectLibrary.humans[0].manna = 100;
                
            }
            else if (Statics_Engine.SystemSettings.TOTAL_PLAYERS >= 1 && BravoRaEngine.gameControllers[0].playerControllerType == Enums_Engine.ControllerType.XBOX_ONLY)//if there's a controller, the player 1 is now the controller
            {
                BravoRaEngine.gameControllers[0] = new GameController(0, PlayerIndex.One);
                BravoRaEngine.menuControllers[0] = new MenuController(0, PlayerIndex.One);
            }
        }

        /*
         * @desc:   this method looks through the previously connected controllers to see if the controller has been 
         *          disconnected.
         *  
         * @return: returns a list of controllerIndexes which are still connected
        */
        private static List<PlayerIndex> CheckControllersAreStillConnected()
        {
            List<PlayerIndex> connected = new List<PlayerIndex>();
            for (int i = 0; i < BravoRaEngine.gameControllers.Count; i++)
            {
                // Keyboard-only controllers have no pad and are never dropped here.
                if (BravoRaEngine.gameControllers[i].playerControllerType != Enums_Engine.ControllerType.PC_ONLY)
                {
                    if (GamePad.GetState(BravoRaEngine.gameControllers[i].playerIndex).IsConnected == false)
                    {
                        // Game and menu lists are kept index aligned; the post-decrement rechecks
                        // the slot that shifted down. The player leaves with its pad.
                        BravoRaEngine.gameControllers.RemoveAt(i);
                        BravoRaEngine.menuControllers.RemoveAt(i--);
                        Statics_Engine.SystemSettings.TOTAL_PLAYERS--;
                        Stream.Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                    }
                    else
                    {
                        connected.Add(BravoRaEngine.gameControllers[i].playerIndex);
                    }
                }
            }
            return connected;
        }
    }

    /// <summary>
    /// Input states are static, so all controllers share the last read keyboard, mouse and pad
    /// states.
    /// </summary>
    public class Controller
    {
        /*-------------------------------------------------
         * states of each of the different input devices
         * ------------------------------------------------*/
        public static KeyboardState keyboardState;
        public static GamePadState gamePadState;
        public static MouseState mouseState;

        PlayerIndex _playerIndex = PlayerIndex.One;
        public PlayerIndex playerIndex
        {
            get
            {
                return _playerIndex;
            }
            set
            {
                _playerIndex = value;
            }
        }
        int _playerNumber = 0;
        public int playerNumber
        {
            get
            {
                return _playerNumber;
            }
            set
            {
                _playerNumber = value;
            }
        }

        public Enums_Engine.ControllerType playerControllerType = Enums_Engine.ControllerType.NONE;

        /*-------------------------------------------------
         * control mapping for different controller input 
         * ------------------------------------------------*/
        List<KeyboardControl> keyboardControls = new List<KeyboardControl>();
        List<XboxAnalogControl> xboxAnalogControls = new List<XboxAnalogControl>();
        List<XboxDigitalControl> xboxDigitalControls = new List<XboxDigitalControl>();
        List<MouseControl> mouseControls = new List<MouseControl>();
        /*
         * @desc:   initializes static controller states, control set, and playerindex
        */
        public Controller(int player)
        {
            playerNumber = player;
            // Casting an int gives pad One for 0, so the keyboard player maps to the first pad
            // index.
            playerIndex = (PlayerIndex)player;
            
            mouseState = new MouseState();
            keyboardState = new KeyboardState();
      
            playerControllerType = Globals.Enums_Engine.ControllerType.PC_ONLY;
        }
        /*
         * @desc:   initializes static controller states, control set, and playerindex
        */
        public Controller(PlayerIndex pIndex)
        {
            // PlayerIndex.One is 0, so pad One gives player number -1.
            playerNumber = (int)pIndex - 1;
            playerIndex = pIndex;
            
            gamePadState = new GamePadState();
        
            playerControllerType = Globals.Enums_Engine.ControllerType.XBOX_ONLY;
        }

        /*
         * @desc:   initializes static controller states, control set, and playerindex
        */
        public Controller(int player, PlayerIndex pIndex)
        {
            playerNumber = player;
            playerIndex = pIndex;
            
            keyboardState = new KeyboardState();
            gamePadState = new GamePadState();
            mouseState = new MouseState();
            
            playerControllerType = Globals.Enums_Engine.ControllerType.PC_AND_XBOX;
        }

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
        public void Update(ref ObjectLibrary objectLibrary, ref BravoRa.Engine.Menus.MenuSystem menuSystem)
        {
            // States are read every frame, even while paused, so input seen on resume is current.
            gamePadState = GamePad.GetState(playerIndex);
            keyboardState = Keyboard.GetState();
            mouseState = Mouse.GetState();
            // Also during GAME_PAUSE, so the menu controllers can resume the game; the engine
            // updates game controllers only in GAME_MODE.
            {
                //keyboard control
                for (int i = 0; i < keyboardControls.Count; i++)
                {
                    keyboardControls[i].Update(keyboardState, ref objectLibrary, ref menuSystem);
                }

                //mouse control
                for (int i = 0; i < mouseControls.Count; i++)
                {
                    mouseControls[i].Update(mouseState, ref objectLibrary, ref menuSystem);
                }

                //xbox analog control
                for (int i = 0; i < xboxAnalogControls.Count; i++)
                {
                    xboxAnalogControls[i].Update(gamePadState, ref objectLibrary,ref menuSystem);
                }

                //xbox digital control
                for (int i = 0; i < xboxDigitalControls.Count; i++)
                {
                    xboxDigitalControls[i].Update(gamePadState, ref objectLibrary, ref menuSystem);
                }
            }
        }
        /*
         * @desc:   the controller turns off rumble. used instead of doing this in each controller control,
         *          because a rumble response might be more complex than we think
        */
        public static void StopRumble(ObjectLibrary objectLibrary)
        {
            // Requires bots as well as humans to be non-null, though only humans are changed.
            if (objectLibrary != null && objectLibrary.humans != null && objectLibrary.bots != null)
            {
                for (int i = 0; i < objectLibrary.humans.Count; i++)
                {
                    if (objectLibrary.humans[i] != null)
                    {
                        objectLibrary.humans[i].stopRumble = true;
                    }
                }
            }
        }
    }
}
