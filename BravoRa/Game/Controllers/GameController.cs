using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Controllers;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using BravoRa.Engine.Menus.GameScreens;
using BravoRa.Engine.Utilities;

namespace BravoRa.Game.Controllers
{
    /// <summary>
    /// Maps keys, mouse and pad to the player of this controller while the game runs: W, A, S, D
    /// walk, the mouse turns, Escape (Start on a pad) pauses the game as this player.
    /// </summary>
    public class GameController : Controller
    {
        public GameController(PlayerIndex playerIndex)
            : base(playerIndex)
        {
            AddPadControls();
        }

        public GameController(int playerNumber)
            : base(playerNumber)
        {
            AddKeyboardControls();
        }

        public GameController(int player, PlayerIndex playerIndex)
            : base(player, playerIndex)
        {
            AddKeyboardControls();
            AddPadControls();
        }

        private void AddKeyboardControls()
        {
            Add(new KeyboardControl(Keys.W, WalkForward, 10));
            Add(new KeyboardControl(Keys.S, WalkBackward, 10));
            Add(new KeyboardControl(Keys.A, WalkLeft, 10));
            Add(new KeyboardControl(Keys.D, WalkRight, 10));
            Add(new MouseControl(Enums_Engine.ControlType.Motion, Turn, 10));
            Add(new KeyboardControl(Keys.Escape, Pause, 200));
            Add(new KeyboardControl(Keys.F12, FPSToggle, 100));
            Add(new KeyboardControl(Keys.OemTilde, CompilerConsoleToggle, 100));
            Add(new KeyboardControl(Keys.F10, CompilerConsoleToggle, 100));
        }

        private void AddPadControls()
        {
            Add(new XboxAnalogControl(Enums_Engine.XboxAnalogControlType.LEFT_STICK, Walk, 10));
            Add(new XboxAnalogControl(Enums_Engine.XboxAnalogControlType.RIGHT_STICK, Turn, 10));
            Add(new XboxDigitalControl(Buttons.Start, Pause, 200));
        }

        /// <summary>
        /// The terrain change the compiler challenges and the terrain tool ask for, queued with
        /// the engine's MajikWand.
        /// </summary>
        public static void NonControllerBasedTerrainMod(TerrainModRequest request)
        {
            MajikWand.TerrainMod(request);
        }

        private void WalkForward(ControllerBoolEventArgs args)
        {
            WalkFacing(args.objectLibrary.humans[playerNumber], new Vector2(0, 1));
        }

        private void WalkBackward(ControllerBoolEventArgs args)
        {
            WalkFacing(args.objectLibrary.humans[playerNumber], new Vector2(0, -1));
        }

        private void WalkLeft(ControllerBoolEventArgs args)
        {
            WalkFacing(args.objectLibrary.humans[playerNumber], new Vector2(-1, 0));
        }

        private void WalkRight(ControllerBoolEventArgs args)
        {
            WalkFacing(args.objectLibrary.humans[playerNumber], new Vector2(1, 0));
        }

        private void Walk(ControllerVec2EventArgs args)
        {
            WalkFacing(args.objectLibrary.humans[playerNumber], args.value);
        }

        /// <summary>
        /// A step relative to the player's facing (Y forward, X to the right) at full speed, as the
        /// world-space offset per second that Translate takes.
        /// </summary>
        private static void WalkFacing(Player player, Vector2 step)
        {
            Vector3 forward = new Vector3(player.mass.normalVector.X, 0, player.mass.normalVector.Z);
            forward.Normalize();
            Vector3 walk = (forward * step.Y + Vector3.Cross(forward, Vector3.Up) * step.X) * player.MOVEMENT_SPEED;
            player.Translate(new Vector2(walk.X, walk.Z));
        }

        /// <summary>
        /// Moving the mouse or stick right turns right (a negative turn for the player); an
        /// inverted player looks up when it goes down.
        /// </summary>
        private void Turn(ControllerVec2EventArgs args)
        {
            Vector2 turn = new Vector2(-args.value.X, args.value.Y);
            if (args.objectLibrary.humans[playerNumber].controlsInverted)
            {
                turn.Y = -turn.Y;
            }
            args.objectLibrary.humans[playerNumber].Rotate(turn);
        }

        /// <summary>
        /// The pause screen shows this player's options in this player's viewport.
        /// </summary>
        private void Pause(ControllerBoolEventArgs args)
        {
            foreach (GameScreen screen in args.menuSystem.gameScreens)
            {
                if (screen.GetEngineState() == Enums_Engine.EngineState.GAME_PAUSE)
                {
                    ((PauseScreen)screen).SetPlayerOptions(args.objectLibrary.humans[playerNumber]);
                    break;
                }
            }
            Statics_Engine.PlayerSettings.playerThatPaused = playerNumber;
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_PAUSE;
        }

        private void FPSToggle(ControllerBoolEventArgs args)
        {
            Statics_Engine.SystemSettings.enableFPSDisplay = !Statics_Engine.SystemSettings.enableFPSDisplay;
        }

        private void CompilerConsoleToggle(ControllerBoolEventArgs args)
        {
            Statics_Engine.SystemSettings.enableCompilerConsole = !Statics_Engine.SystemSettings.enableCompilerConsole;
        }
    }
}
