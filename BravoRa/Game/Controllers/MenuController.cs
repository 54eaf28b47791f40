/*
 * Maps keyboard keys to menu actions and to two global debug toggles for one player. Each
 * constructor registers its own KeyboardControl bindings with the base Controller. Menu handlers
 * get the menu system from their event arguments. They find the screen whose engine state matches
 * the global game state and forward the action to it, so a key press reaches only the screen for
 * the current state. The toggle handlers flip flags in Statics_Engine.SystemSettings that are
 * shared with other code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine;
using BravoRa.Engine.Controllers;
using BravoRa.Engine.Globals;

namespace BravoRa.Game.Controllers
{
    public class MenuController : Engine.Controllers.Controller
    {
        /// <summary>
        /// Adds no key bindings here, unlike the other two constructors.
        /// </summary>
        public MenuController(PlayerIndex playerIndex)
            : base(playerIndex)
        {

        }

        /// <summary>
        /// Binds the arrows, Enter and Escape to menu handling, and F12 and the tilde key to the
        /// debug toggles; Escape is bound twice, once to MenuBack and once to Escape.
        /// </summary>
        public MenuController(int playerNumber): base(playerNumber)
        {
            Add(new KeyboardControl(Keys.Up, MenuUp, 200));
            Add(new KeyboardControl(Keys.Down, MenuDown, 200));
            Add(new KeyboardControl(Keys.Left, MenuLeft, 200));
            Add(new KeyboardControl(Keys.Right, MenuRight, 200));
            Add(new KeyboardControl(Keys.Enter, MenuStart, 200));
            Add(new KeyboardControl(Keys.Escape, MenuBack, 200));
            Add(new KeyboardControl(Keys.F12, FPSToggle, 100));
            Add(new KeyboardControl(Keys.OemTilde, CompilerConsoleToggle, 100));
            Add(new KeyboardControl(Keys.Escape, Escape, 100));
        }

        /// <summary>
        /// Has the same bindings as the player-number constructor, except that Enter takes 100
        /// instead of 200 as its third argument and Escape is not bound, so there is no back key.
        /// </summary>
        public MenuController(int player, PlayerIndex playerIndex)
            : base(player, playerIndex)
        {
            Add(new KeyboardControl(Keys.Up, MenuUp, 200));
            Add(new KeyboardControl(Keys.Down, MenuDown, 200));
            Add(new KeyboardControl(Keys.Left, MenuLeft, 200));
            Add(new KeyboardControl(Keys.Right, MenuRight, 200));
            Add(new KeyboardControl(Keys.Enter, MenuStart, 100));
            Add(new KeyboardControl(Keys.F12, FPSToggle, 100));
            Add(new KeyboardControl(Keys.OemTilde, CompilerConsoleToggle, 100));



        }

        private void Escape(ControllerBoolEventArgs args)
        {
        }
       
        void CompilerConsoleToggle(ControllerBoolEventArgs args)
        {
            // Flips the shared flag, so a second press undoes the first.
            Statics_Engine.SystemSettings.enableCompilerConsole = !Statics_Engine.SystemSettings.enableCompilerConsole;
        }
        
        private void FPSToggle(ControllerBoolEventArgs args)
        {
            Statics_Engine.SystemSettings.enableFPSDisplay = !Statics_Engine.SystemSettings.enableFPSDisplay;
        }

        /// <summary>
        /// Scans screens in list order and calls MenuUp on the first one whose engine state equals
        /// the current game state. The return stops any later screen with the same state from also
        /// moving. If no screen matches, the press does nothing.
        /// </summary>
        private void MenuUp(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuUp();
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same first-match lookup as MenuUp.
        /// </summary>
        private void MenuDown(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuDown();
                    return;
                }
            }
        }

        private void MenuLeft(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuLeft();
                    return;
                }
            }
        }

        private void MenuRight(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuRight();
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as MenuUp, but also hands the matched screen the object library
        /// from the event arguments.
        /// </summary>
        private void MenuStart(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuStart(args.objectLibrary);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same first-match lookup, forwarding a back action.
        /// </summary>
        private void MenuBack(ControllerBoolEventArgs args)
        {
            for (int i = 0; i < args.menuSystem.gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == args.menuSystem.gameScreens[i].GetEngineState())
                {
                    args.menuSystem.gameScreens[i].MenuBack();
                    return;
                }
            }
        }
    }
}
