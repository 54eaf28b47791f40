/*
 * Keeps the parallel gameControllers and menuControllers lists in step with the gamepads that are
 * plugged in. CheckForControllers first has CheckControllersAreStillConnected drop the pairs whose
 * pad is gone and collect the indexes still present. It then adds a pair for each newly connected
 * pad, raising TOTAL_PLAYERS and the viewport count with it. Both lists always change together at
 * the same position, so entry i of one matches entry i of the other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Globals;
using BravoRa.Stream;
using BravoRa.Engine.ObjectLib;
using System.Collections.Generic;

namespace BravoRa.Game.Controllers
{
    public class ControllerManager
    {
        /// <summary>
        /// Handles the New, Old and Max Game Controllers
        /// </summary>
        public static void CheckForControllers(ObjectLibrary objectLibrary)
        {
            // Runs first, so pads already owned by a controller are in indexes and are not added a
            // second time below.
            List<PlayerIndex> indexes = CheckControllersAreStillConnected();

            // PlayerIndex runs from One through Four, so all four pad slots are tested; for
            // example, with pads on One and Three and only One tracked, only Three gets a new
            // pair.
            for (PlayerIndex i = 0; i <= PlayerIndex.Four; i++)
            {
                if (!indexes.Contains(i))
                {
                    if (GamePad.GetState(i).IsConnected)
                    {
                        BravoRaGame.gameControllers.Add(new GameController(i));
                        BravoRaGame.menuControllers.Add(new MenuController(i));
                        Statics_Engine.SystemSettings.TOTAL_PLAYERS++;
                        Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                    }

                }
            }

            // If there are no controllers AND there is no current mouse and key control, add it
            if (Statics_Engine.SystemSettings.TOTAL_PLAYERS == 0)
            {
                // A pair is added only when the lists are empty, so repeated calls with no pads do
                // not stack extra entries; this pair uses the int constructor rather than a
                // PlayerIndex.
                if (BravoRaGame.gameControllers.Count == 0)
                {
                    BravoRaGame.gameControllers.Add(new GameController(Statics_Engine.SystemSettings.TOTAL_PLAYERS));
                    BravoRaGame.menuControllers.Add(new MenuController(Statics_Engine.SystemSettings.TOTAL_PLAYERS));
                }

                Statics_Engine.SystemSettings.TOTAL_PLAYERS++;

                Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);

                // With no pads, the single player is restored to 100 health and 100 manna, so
                // humans must already hold at least one entry.
                objectLibrary.humans[0].health = 100;
                objectLibrary.humans[0].manna = 100;
            }
            else
            {
                // Always have the keyboard and mouse be there
                if (Statics_Engine.SystemSettings.TOTAL_PLAYERS >= 1 && BravoRaGame.gameControllers[0].playerControllerType == Enums_Engine.ControllerType.XBOX_ONLY)
                {
                    // Slot 0 is rebuilt in both lists with the two-argument constructor, which
                    // still names pad One.
                    BravoRaGame.gameControllers[0] = new GameController(0, PlayerIndex.One);
                    BravoRaGame.menuControllers[0] = new MenuController(0, PlayerIndex.One);
                }

            }
        }

        private static List<PlayerIndex> CheckControllersAreStillConnected()
        {
            List<PlayerIndex> indexes = new List<PlayerIndex>();

            // check existing controllers to see if they were removed
            for (int i = 0; i < BravoRaGame.gameControllers.Count; i++)
            {
                // Entries of type NONE are skipped: they are neither checked nor reported, so they
                // stay in the lists.
                if (BravoRaGame.gameControllers[i].playerControllerType != Enums_Engine.ControllerType.NONE)
                {

                    if (!GamePad.GetState(BravoRaGame.gameControllers[i].playerIndex).IsConnected)
                    {
                        BravoRaGame.gameControllers.RemoveAt(i);
                        BravoRaGame.menuControllers.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the element that shifted into slot i
                        // from being skipped.
                        i--;
                    }
                    else
                    {
                        indexes.Add(BravoRaGame.gameControllers[i].playerIndex);
                    }
                }
            }
            return indexes;
        }
    }
}
