/*
 * Applies per-frame match rules for the current game type: Update checks win conditions first and
 * respawns dead players second. In survival, dead bots respawn in batches whenever a shared
 * stopwatch passes SURVIVAL_RESPAWN_TIME, so StartGameTimer must have run. Deathmatch respawns
 * humans and bots one by one once each one's own respawnTimer passes RESPAWN_DELAY, and story mode
 * does the same for humans only. Deathmatch sets GAME_OVER once any human or bot reaches
 * maxNumberOfKills. A respawned entity keeps its spawn X and Z and takes its Y from the terrain
 * height there.
 */
using System.Diagnostics;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Stream;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine.Init;

using Microsoft.Xna.Framework.Input;

using BravoRa.Engine.UserInterface;
using BravoRa.Game.Globals;


namespace BravoRa.Engine.Controllers
{
    /// <summary>
    /// Keeps the respawn stopwatch and winner indices between frames; the engine creates one
    /// instance and starts its timer during Initialize.
    /// </summary>
    public class GameLogicController
    {
        /// <summary>
        /// Null until StartGameTimer runs; a survival-mode Update before that would dereference
        /// null.
        /// </summary>
        System.Diagnostics.Stopwatch survivalRespawnTimer = null;
        /// <summary>
        /// In milliseconds, so 5 seconds between survival respawn batches.
        /// </summary>
        int SURVIVAL_RESPAWN_TIME = 5000;


        int currentLevelIndex = 0;

        //DEATH MATCH RULES
        //First player to reach max kill count, wins.

        //if this is set the player has won
        int winningPlayer = -1;
        int winningBot = -1;
        int mostKills = 0;


        int playersAlive = 0;

        public GameLogicController()
        {
        }

        /// <summary>
        /// Creates a fresh stopwatch each call, so calling it again restarts the survival interval
        /// from zero.
        /// </summary>
        public void StartGameTimer()
        {
            survivalRespawnTimer = new Stopwatch();
            survivalRespawnTimer.Start();
        }

        public void Update(ref ObjectLibrary objectLibrary)
        {
            CheckForGameOver(ref objectLibrary);
            CheckForRespawn(ref objectLibrary);
        }

        private void CheckForRespawn(ref ObjectLibrary objectLibrary)
        {
            if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.SURVIVAL)
            {
                // The check is strict, and the timer restarts after each batch. A bot killed at
                // 4.9 s returns in the batch just after 5 s; one killed right after that batch
                // waits until the next one, near 10 s.
                if (survivalRespawnTimer.ElapsedMilliseconds > SURVIVAL_RESPAWN_TIME)
                {
                    for (int i = 0; i < objectLibrary.bots.Count; ++i)
                    {
                        if (!objectLibrary.bots[i].IsAlive())
                        {
                            // Only dead bots with a recorded killer respawn; one whose killedBy is
                            // -1 stays down.
                            if (objectLibrary.bots[i].killedBy != -1)
                            {
                                // World X and Z are divided by terrainScaleFactor before sampling,
                                // so with a factor of 10, X = 1000 samples terrain at 100.
                                objectLibrary.bots[i].spawnPosition.Y =
                                    objectLibrary.terrain.GetTerrainHeight(
                                    objectLibrary.bots[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                    objectLibrary.bots[i].spawnPosition.Z /
                                    Statics_Engine.TerrainSettings.terrainScaleFactor);
                                objectLibrary.bots[i].SpawnPlayer();
                            }
                        }
                    }

                    // Reset stops and zeroes the stopwatch, so Start is needed to begin the next
                    // interval.
                    survivalRespawnTimer.Reset();
                    survivalRespawnTimer.Start();
                }
            }
            else
                if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.DEATHMATCH)
                {
                    //DEATHMATCH
                    for (int i = 0; i < objectLibrary.humans.Count; ++i)
                    {
                        if (!objectLibrary.humans[i].IsAlive())
                        {
                            if (objectLibrary.humans[i].killedBy != -1)
                            {
                                // Each entity waits on its own timer; continue skips only this
                                // one, so others already past the delay still respawn this frame.
                                if (objectLibrary.humans[i].respawnTimer.ElapsedMilliseconds <
                                    Statics_Game.GameSettings.RESPAWN_DELAY)
                                    continue;

                                objectLibrary.humans[i].spawnPosition.Y =
                                          objectLibrary.terrain.GetTerrainHeight(
                                          objectLibrary.humans[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                          objectLibrary.humans[i].spawnPosition.Z /
                                          Statics_Engine.TerrainSettings.terrainScaleFactor);
                                objectLibrary.humans[i].SpawnPlayer();
                            }
                        }
                    }

                    // Bots follow the same per-entity delay as humans in deathmatch.
                    for (int i = 0; i < objectLibrary.bots.Count; ++i)
                    {
                        if (!objectLibrary.bots[i].IsAlive())
                        {
                            if (objectLibrary.bots[i].killedBy != -1)
                            {
                                if (objectLibrary.bots[i].respawnTimer.ElapsedMilliseconds <
                                    Statics_Game.GameSettings.RESPAWN_DELAY)
                                    continue;


                                objectLibrary.bots[i].spawnPosition.Y =
                                        objectLibrary.terrain.GetTerrainHeight(
                                        objectLibrary.bots[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                        objectLibrary.bots[i].spawnPosition.Z /
                                        Statics_Engine.TerrainSettings.terrainScaleFactor);
                                objectLibrary.bots[i].SpawnPlayer();
                            }
                        }
                    }
                }
                else
                    if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.STORY_MODE)
                    {
                        //STORY_MODE
                        for (int i = 0; i < objectLibrary.humans.Count; ++i)
                        {
                            // Story mode only checks humans, so dead bots are not respawned here.
                            if (!objectLibrary.humans[i].IsAlive())
                            {
                                if (objectLibrary.humans[i].killedBy != -1)
                                {
                                    if (objectLibrary.humans[i].respawnTimer.ElapsedMilliseconds <
                                        Statics_Game.GameSettings.RESPAWN_DELAY)
                                        continue;

                                    objectLibrary.humans[i].spawnPosition.Y =
                                            objectLibrary.terrain.GetTerrainHeight(
                                            objectLibrary.humans[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                            objectLibrary.humans[i].spawnPosition.Z /
                                            Statics_Engine.TerrainSettings.terrainScaleFactor);
                                    objectLibrary.humans[i].SpawnPlayer();
                                }
                            }
                        }
                    }
        }

        /// <summary>
        /// Dispatches to the rule method for the current game type; any type not listed runs no
        /// rule.
        /// </summary>
        private void CheckForGameOver(ref ObjectLibrary objectLibrary)
        {
            playersAlive = objectLibrary.humans.Count;

            //Check game type then determine win/lose state

            if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.STORY_MODE)
            {
                StoryModeRules(ref objectLibrary);
            }
            else
                if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.LAST_MAN_STANDING)
                {
                    LastManStandingRules(ref objectLibrary);
                }
                else
                    if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.DEATHMATCH)
                    {
                        DeathMatchRules(ref objectLibrary);
                    }
                    else
                        if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.SURVIVAL)
                        {
                            SurvivalRules(ref objectLibrary);
                        }
        }

        private void StoryModeRules(ref ObjectLibrary objectLibrary)
        {
        }

        private void LastManStandingRules(ref ObjectLibrary objectLibrary)
        {


        }

        private void DeathMatchRules(ref ObjectLibrary objectLibrary)
        {
            //first player to reach the kill limit wins
            for (int i = 0; i < objectLibrary.humans.Count; ++i)
            {
                // Reaching the limit exactly counts. Indices are stored one-based, so a later
                // qualifying human overwrites an earlier one: with humans 0 and 2 at the limit,
                // winningPlayer ends as 3.
                if (objectLibrary.humans[i].kills >= Statics_Game.GameSettings.maxNumberOfKills)
                {
                    winningPlayer = i + 1;
                }
            }
            for (int i = 0; i < objectLibrary.bots.Count; ++i)
            {
                if (objectLibrary.bots[i].kills >= Statics_Game.GameSettings.maxNumberOfKills)
                {
                    winningBot = i + 1;
                }
            }

            // The winner fields are never reset here, so once one is set, every later deathmatch
            // call sets GAME_OVER again; a human winner is checked before a bot, though both lead
            // to the same state.
            if (winningPlayer > 0)
            {
                Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_OVER;
            }
            else
                if (winningBot > 0)
                {
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_OVER;
                }
        }

        private void SurvivalRules(ref ObjectLibrary objectLibrary)
        {

        }
    }
}
