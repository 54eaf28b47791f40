/*
 * Groups the game's enums: selectable game types and engine states, each backed by a byte.
 */
namespace BravoRa.Game.Globals
{
    public static class Enums_Game
    {
        public enum GameType : byte
        {
            /// <summary>
            /// Value zero, so a GameType field that has not been set reads as this.
            /// </summary>
            NONE_SELECTED,
            STORY_MODE,
            LAST_MAN_STANDING,
            DEATHMATCH,
            SURVIVAL
        }

        public enum EngineState : byte
        {
            SOMETHING_ELSE,
            NOT_SUPPORTED,
            GAME_OVER,
            EXIT,
            CREDITS,
            TITLE_SCREEN,
            GAME_SETUP,
            LOAD_LEVEL,
            GAME_MODE,
            GAME_PAUSE
        }
    }
}
