using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BravoRa.Engine.Globals
{
    /// <summary>
    /// Global engine state, grouped in structs of static fields like Statics_Stream.
    /// Values the game also keeps (challenge number, problem finished, coins, score, game type,
    /// kill limit, respawn delay, AI intelligence) live only in Statics_Game.
    /// </summary>
    public static class Statics_Engine
    {
        // One entry per level of _xml/LevelEdit/_Levels.xml and _xml/EventSettings/_Levels.xml
        public class LevelInfo
        {
            public string name;
            public string filepath;
            public string description;
        }
        public class EventsInfo
        {
            public string name;
            public string filepath;
            public string description;
        }

        public static List<LevelInfo> levelInfo = new List<LevelInfo>();
        public static List<EventsInfo> eventsInfo = new List<EventsInfo>();

        // Index into levelInfo and eventsInfo of the level to load; -1 marks the end of the game
        public static int levelIndex = 0;

        public struct SystemSettings
        {
            // Content manager every asset is loaded through
            public static ContentManager content;

            // Current state of the engine; the constructor sets CREDIT_SCREEN or NOT_SUPPORTED
            public static Enums_Engine.EngineState gameState = Enums_Engine.EngineState.CREDIT_SCREEN;

            // Number of players with a controller (and a viewport)
            public static int TOTAL_PLAYERS = 0;

            // Input is read only while the game has focus
            public static bool WINDOW_IN_FOCUS = true;

            // Seconds since the last update, and the time of the last draw
            public static float dt;
            public static GameTime elementalGameTime;

            public static bool enableCompilerConsole = false;
            public static bool enableFPSDisplay = false;

            // User preferences, read from and written to _xml/UserSettings/UserSettings.xml
            public static bool enableShadowMap1 = true;
            public static bool enableShadowMap2 = true;
            public static bool enableTerrainBumpMapping = true;
            public static bool enableTerrainMultiTexturing = true;
            public static int numberOfTerrainTextures = 4;
            public static bool singleLightSource = false;
            public static bool music = true;
            public static bool soundFX = true;

            // Idle time in the menus before the anti burn screen saver starts, in ms
            public static Stopwatch screenSaverTimer = new Stopwatch();
            public static long ANTI_BURN_TIMER = 300000;
        }

        public struct GameSettings
        {
            // Set by the loading screen (and level changes); the engine then loads levelIndex
            public static bool LoadLevel = false;
            public static bool LoadScreenLoaded = false;

            // Viewport of the first camera
            public static Viewport viewport;

            public static Vector3 accelDueToGravity = new Vector3(0.0f, -981.0f, 0.0f);

            public static int numberOfHumansActive = 1;
            public static int botCount = 0;
        }

        public struct LevelSettings
        {
            public static float TERRAIN_FRICTION = 0.5f;
            // Counts the bombs loaded, each of the first three gets its own texture
            public static int bombCounter = 0;
            // Time played since the game started
            public static Stopwatch gameTimer = Stopwatch.StartNew();
        }

        public struct PlayerSettings
        {
            // Names the G2L log files
            public static string studentIDNumber = "";
            public static string studentName = "";

            public static bool doResetText = false;
            public static Vector3 playerPosition;
            // Index into humans of the player who paused, -1 when no one has
            public static int playerThatPaused = -1;
            public static float spawnPosYStorage;

            // Steps of the look ray when picking a terrain point or an object
            public static int TERRAIN_MOD_RANGE = 1000;
            public static float PARTICLE_START_DISTANCE = 100.0f;
            public static float DIRECT_ATTACK_FORCE = 50000.0f;
        }

        public struct TerrainSettings
        {
            // World units per terrain grid cell
            public static int terrainScaleFactor = 16;
            // Set from the height map when the terrain loads
            public static int vertexMapSize;
            public static int collisionMapSize;
            public static bool terrainInstanced = false;

            // Terrain modification preview in the shader
            public static bool terrainModEnabled = false;
            public static Vector3 terrainLookAtPoint;
            public static float terrainModRange = 2.0f;
        }

        public struct ParticleSettings
        {
            public struct Earth
            {
                public static float EARTH_MASS = 50.0f;
                public static float EARTH_COLD_COR = 0.3f;
                public static float EARTH_COLD_FRICTION = 0.8f;
            }
            public struct Water
            {
                public static float WATER_MASS = 30.0f;
                public static float WATER_COLD_COR = 0.1f;
                public static float WATER_COLD_FRICTION = 0.2f;
            }
            public struct Wind
            {
                public static float WIND_MASS = 10.0f;
                public static float WIND_COLD_COR = 0.9f;
                public static float WIND_COLD_FRICTION = 0.1f;
                public static float WIND_HOT_COR = 0.5f;
                public static float WIND_HOT_FRICTION = 0.05f;
            }
        }
    }
}
