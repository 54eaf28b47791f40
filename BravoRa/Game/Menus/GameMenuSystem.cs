/*
 * Class:		GameMenuSystem
 * 
 * Description: GameMenuSystem is the main menu class for initialzation
 *              of the menu system. 
 * 
*/


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Stream;
using BravoRa.Engine;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Game.Globals;
using BravoRa.Game.GameObjects;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Utilities;
using BravoRa.Engine.Menus.GameScreens;

namespace BravoRa.Game.Menus
{
    public class GameMenuSystem : MenuSystem
    {
        /// <summary>
        /// Registers six screens in gameScreens, each built with the EngineState it belongs to. The
        /// INSTRUCTION_SCREEN state is served by GameSetup.
        /// </summary>
        public GameMenuSystem()
        {
            gameScreens.Add(new SorryScreen(EngineState.NOT_SUPPORTED));
            gameScreens.Add(new TitleScreen(EngineState.TITLE_SCREEN));
            gameScreens.Add(new GameSetup(EngineState.INSTRUCTION_SCREEN));
            gameScreens.Add(new LoadingScreen(EngineState.LOAD_LEVEL));
            gameScreens.Add(new PauseScreen(EngineState.GAME_PAUSE));
            gameScreens.Add(new GameOverScreen(EngineState.GAME_OVER));
            
        }

       
        #region Update & Draw Methods

        /// <summary>
        /// Adds nothing of its own; all menu updating is done by MenuSystem.
        /// </summary>
        public override void Update(ObjectLibrary objectLibrary)
        {
            base.Update(objectLibrary);
        }

        /// <summary>
        /// Likewise defers all drawing to MenuSystem.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, ScreenSaver screenSaver)
        {
            base.Draw(spriteBatch, screenSaver);
        }

     
        #endregion
    }
}
