/*
 * Class:		Statics_Game
 * 
 * Description: Static class library for containing global
 *              settings.
 * Notes:       
 * 
*/

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine.Globals;

namespace BravoRa.Game.Globals
{
    public static class Statics_Game
    {
        #region AISettings
        public struct AISettings
        {
            public static int AI_INTELLIGENCE = 8;  //1-9
            public static int AI_MAX_HEALTH = 100;
            /// <summary>
            /// A single AISwitches object is shared through this static field. Because AISwitches
            /// is a class, a change made through any reference is seen by every reader.
            /// </summary>
            public static AISwitches aiSwitches = new AISwitches();
        }

        public class AISwitches
        {
            public bool enableAIVisionSearch;
            public bool enableAttack;
            public bool enableDefaultSearch;
            public bool enableDestroy;
            public bool enableEvade;
            public bool enableGoTo;
            public bool enableJump;
            /// <summary>
            /// By default every behaviour is on except vision search.
            /// </summary>
            public AISwitches() //Default Values
            {
                enableAIVisionSearch = false;
                enableAttack = true;
                enableDefaultSearch = true;
                enableDestroy = true;
                enableEvade = true;
                enableGoTo = true;
                enableJump = true;
            }
        }
        #endregion

        #region GameSettings
        public struct GameSettings
        {
            //story mode
            public static int STORYMODE_NUM_KEYS_TO_COLLECT = 10;
            public static float HEALTH_BOOST_FOR_KEY = 5;



            public static float PARTICLE_SOUND_TIME_LIMIT = 10000; // how long to wait between particle sounds 
           
            public static int MIN_NUMBER_OF_PLAYERS = 1;
            public static int MAX_NUMBER_OF_PLAYERS = 4;
            public static int DEFAULT_NUMBER_OF_PLAYERS = 1;
            public static int NUMBER_OF_PLAYERS_PER_TEAM = 1;


            public static Enums_Game.GameType gameType = Enums_Game.GameType.NONE_SELECTED;
            public static int RESPAWN_DELAY = 5000; // in ms
            public static int maxNumberOfKills; // total kills before player wins
            public static int experiencePoints;  // total experience points influenced by behaviors in game
            public static bool hudStopResize = false;
            public static bool isCompilerOpen;
            public static bool isProblemFinished = false;

            public static int currentChallengeNumber = 0;

           
            /// <summary>
            /// The table is 7 rows by 4 columns, and its first and last rows are all zeros.
            /// </summary>
            public static int[,] scoringMetric = new int[,]  
            { { 0, 0, 0, 0},  
            { 50, 100, 150, 200 },    
            { 40, 80, 125, 160  },  
            { 30, 60, 100, 120   },  
            { 20, 40, 75,  80    }  ,
            { 10, 20, 50,  40    } ,
            { 0, 0, 0, 0}                
            };

            /// <summary>
            /// These counts are kept by hand and must match the dimensions of scoringMetric if the
            /// table is resized.
            /// </summary>
            public static int sMRows = 7;
            public static int sMColumns = 4;

            public static int triesNumber = 0;

            public static int coinsCollected = 0;


            /// <summary>
            /// The score is experience points, plus 4 per coin, plus the seconds left of a fixed
            /// 180. For example, 100 points, 5 coins and 60 s elapsed give 100 + 20 + 120 = 240.
            /// After 180 s the time term goes negative and lowers the score.
            /// </summary>
            public static float TotalScore()
            {
                int coinWorth = 4;
                // TotalSeconds keeps fractions, so the time term is not whole seconds; 59.5 s
                // elapsed adds 120.5.
                float timeLeft = (float)( 180 - Statics_Engine.LevelSettings.gameTimer.Elapsed.TotalSeconds);
                return (float)experiencePoints + (float)(coinsCollected*coinWorth) + timeLeft;


                
            }
        }
        #endregion

    }

}
