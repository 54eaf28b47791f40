/*
 * Applies the end and respawn rules for the chosen game type on each Update, checking for game
 * over first and then bringing dead players and bots back at terrain height. Only deathmatch has a
 * win test, where any human or bot reaching the kill limit ends the game. Survival revives dead
 * bots in batches on one shared five-second timer. Deathmatch revives humans and bots each after
 * their own delay, story mode revives humans only, and last man standing revives no one.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using BravoRa.Stream;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine;
using BravoRa.Game.Globals;

namespace BravoRa.Game.RuleBook
{
    public class GameRules
    {        
        /// <summary>
        /// Survival batch interval in milliseconds, measured by survivalRespawnTimer.
        /// </summary>
        private int SURVIVAL_RESPAWN_TIME = 5000;
        private Stopwatch survivalRespawnTimer;
        private int currentLevelIndex = 0;
        /// <summary>
        /// One-based indexes of the human and bot that reached the kill limit, where -1 means none;
        /// nothing in this class resets them, so once set they stay set.
        /// </summary>
        private int winningPlayer = -1, winningBot = -1;
        private int mostKills = 0;
        private int playersAlive = 0;

        public void StartGameTimer()
        {
            // survivalRespawnTimer is created only here, so in survival mode this must be called
            // before Update.
            survivalRespawnTimer = new Stopwatch();
            survivalRespawnTimer.Start();
        }

        public void Update(ref ObjectLibrary objectLibrary)
        {
            // In each Update, game over is checked before respawns.
            CheckForGameOver(ref objectLibrary);
            CheckForRespawn(ref objectLibrary);
        }


        private void CheckForRespawn(ref ObjectLibrary objectLibrary)
        {
            if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.SURVIVAL)
            {
                // Bots are revived only when the interval has passed, then the timer restarts, so
                // a bot dying just after a batch waits almost the full 5000 ms and one dying just
                // before waits hardly at all.
                if (survivalRespawnTimer.ElapsedMilliseconds > SURVIVAL_RESPAWN_TIME)
                {
                    for (int i = 0; i < objectLibrary.bots.Count; i++)
                    {
                        // Dead bots whose killedBy is -1 are not revived.
                        if (!objectLibrary.bots[i].IsAlive() && objectLibrary.bots[i].killedBy != -1)
                        {
                            // The spawn height comes from the terrain sampled at X and Z divided
                            // by terrainScaleFactor, so with a factor of 4 a spawn at X 400
                            // samples at 100; only Y changes.
                            objectLibrary.bots[i].spawnPosition.Y =
                                objectLibrary.terrain.GetTerrainHeight(
                                    objectLibrary.bots[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                    objectLibrary.bots[i].spawnPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);

                            objectLibrary.bots[i].SpawnPlayer();
                        }
                    }
                    survivalRespawnTimer.Reset();
                    survivalRespawnTimer.Start();
                }
            }
            else if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.DEATHMATCH)
            {
                for (int i = 0; i < objectLibrary.humans.Count; i++)
                {
                    // Each human waits on its own respawnTimer, so revivals here happen one by one
                    // rather than in batches.
                    if (!objectLibrary.humans[i].IsAlive() && 
                        objectLibrary.humans[i].killedBy != -1 &&
                        objectLibrary.humans[i].respawnTimer.ElapsedMilliseconds >= Statics_Game.GameSettings.RESPAWN_DELAY)
                    {
                        objectLibrary.humans[i].spawnPosition.Y =
                            objectLibrary.terrain.GetTerrainHeight(
                                objectLibrary.humans[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                objectLibrary.humans[i].spawnPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);

                        objectLibrary.humans[i].SpawnPlayer();
                    }
                }

                for (int i = 0; i < objectLibrary.bots.Count; i++)
                {
                    if (!objectLibrary.bots[i].IsAlive() && 
                        objectLibrary.bots[i].killedBy != -1 &&
                        objectLibrary.bots[i].respawnTimer.ElapsedMilliseconds >= Statics_Game.GameSettings.RESPAWN_DELAY)
                    {
                        objectLibrary.bots[i].spawnPosition.Y =
                            objectLibrary.terrain.GetTerrainHeight(
                                objectLibrary.bots[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                objectLibrary.bots[i].spawnPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);

                        objectLibrary.bots[i].SpawnPlayer();
                    }
                }
            }
            else if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.STORY_MODE)
            {
                // Story mode revives only humans, so bots stay dead.
                for (int i = 0; i < objectLibrary.humans.Count; i++)
                {
                    if (!objectLibrary.humans[i].IsAlive() && 
                        objectLibrary.humans[i].killedBy != -1 &&
                        objectLibrary.humans[i].respawnTimer.ElapsedMilliseconds >= Statics_Game.GameSettings.RESPAWN_DELAY)
                    {
                        objectLibrary.humans[i].spawnPosition.Y =
                            objectLibrary.terrain.GetTerrainHeight(
                                objectLibrary.humans[i].spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                                objectLibrary.humans[i].spawnPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);

                        objectLibrary.humans[i].SpawnPlayer();
                    }
                }
            }
        }

        private void CheckForGameOver(ref ObjectLibrary objectLibrary)
        {
            playersAlive = objectLibrary.humans.Count;

            if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.STORY_MODE)
            {
                StoryModeRules(ref objectLibrary);
            }
            else if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.LAST_MAN_STANDING)
            {
                LastManStandingRules(ref objectLibrary);
            }
            else if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.DEATHMATCH)
            {
                DeathMatchRules(ref objectLibrary);
            }
            else if (Statics_Game.GameSettings.gameType == Enums_Game.GameType.SURVIVAL)
            {
                SurvivalRules(ref objectLibrary);
            }
        }

        void StoryModeRules(ref ObjectLibrary objectLibrary)
        {

        }

        void LastManStandingRules(ref ObjectLibrary objectLibrary)
        {

        }

        void DeathMatchRules(ref ObjectLibrary objectLibrary)
        {
            for (int i = 0; i < objectLibrary.humans.Count; i++)
            {
                // The loop keeps overwriting, so when several humans reach the limit the highest
                // index wins; for example, with a limit of 10, humans[1] at 10 kills sets
                // winningPlayer to 2.
                if (objectLibrary.humans[i].kills >= Statics_Game.GameSettings.maxNumberOfKills)
                {
                    winningPlayer = i + 1;
                }
            }

            for (int i = 0; i < objectLibrary.bots.Count; i++)
            {
                if (objectLibrary.bots[i].kills >= Statics_Game.GameSettings.maxNumberOfKills)
                {
                    winningBot = i + 1;
                }
            }

            // A human winner and a bot winner end the game the same way; the human check just
            // comes first.
            if (winningPlayer > 0)
            {
                Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_OVER;
            }
            else if (winningBot > 0)
            {
                Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_OVER;
            }
        }

        void SurvivalRules(ref ObjectLibrary objectLibrary)
        {

        }
    }
}
