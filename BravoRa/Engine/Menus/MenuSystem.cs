/*
 * Holds one game screen per engine state and routes Update and Draw to the screen whose state
 * equals the global gameState. Draw also clears the device, resets the viewport and opens the
 * sprite batch. Once the screen-saver timer passes its limit, Draw wraps the screen's drawing in
 * the anti-burn effect.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Menus.GameScreens;
using BravoRa.Stream;
using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Menus
{
    public class MenuSystem
    {
        private Color _backColor = Color.TransparentBlack;
        public Color backColor
        {
            get
            {
                return _backColor;
            }

            set
            {
                _backColor = value;
            }
        }

        //Declarations
        public List<GameScreen> gameScreens = new List<GameScreen>();

        /// <summary>
        /// List order decides which screen answers if two share a state, because both lookups stop
        /// at the first match.
        /// </summary>
        public MenuSystem()
        {
            gameScreens.Add(new SorryScreen(Enums_Engine.EngineState.NOT_SUPPORTED));
            gameScreens.Add(new OpeningCreditScreen(Enums_Engine.EngineState.CREDIT_SCREEN));
            gameScreens.Add(new Game.Menus.TitleScreen(Enums_Engine.EngineState.TITLE_SCREEN));
            gameScreens.Add(new InstructionPage1(Enums_Engine.EngineState.INSTRUCT_1));
            gameScreens.Add(new InstructionPage2(Enums_Engine.EngineState.INSTRUCT_2));
            gameScreens.Add(new InstructionPage3(Enums_Engine.EngineState.INSTRUCT_3));
            gameScreens.Add(new InstructionPage4(Enums_Engine.EngineState.INSTRUCT_4));
            gameScreens.Add(new InstructionPage5(Enums_Engine.EngineState.INSTRUCT_5));
            gameScreens.Add(new InstructionScreen(Enums_Engine.EngineState.INSTRUCTION_SCREEN));
            gameScreens.Add(new LoadingScreen(Enums_Engine.EngineState.LOAD_LEVEL));
            gameScreens.Add(new PauseScreen(Enums_Engine.EngineState.GAME_PAUSE));
            gameScreens.Add(new GameOverScreen(Enums_Engine.EngineState.FINALIZE_G2LSTUFF));
        }

        public virtual void Update(ObjectLib.ObjectLibrary objectLibrary)
        {
            // When no screen matches gameState, nothing updates, and Draw shows only the cleared
            // background.
            for (int i = 0; i < gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == gameScreens[i].GetEngineState())
                {
                    gameScreens[i].Update(objectLibrary);
                    break;
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch, Utilities.ScreenSaver screenSaver)
        {
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Clear(backColor);
            // Resetting the viewport undoes any smaller viewport left by earlier scene drawing, so
            // menus cover the whole window.
            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport = Statics_Stream.RenderSettings.defaultViewport;
            // Immediate mode draws each sprite as it is submitted. This is what lets the effect
            // begun by the screen saver shade the screen's sprites.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

            //anti burn
            bool antiBurn = Statics_Engine.SystemSettings.screenSaverTimer.ElapsedMilliseconds > Statics_Engine.SystemSettings.ANTI_BURN_TIMER;
            if (antiBurn)
            {
                screenSaver.AntiBurnScreenSaverBegin(spriteBatch);
            }
            for (int i = 0; i < gameScreens.Count; i++)
            {
                if (Statics_Engine.SystemSettings.gameState == gameScreens[i].GetEngineState())
                {
                    gameScreens[i].Draw(spriteBatch);
                    break;
                }
            }
            // End only when Begin ran above, even if the timer crossed the threshold while drawing.
            if (antiBurn)
            {
                screenSaver.AntiBurnScreenSaverEnd(spriteBatch);
            }
            spriteBatch.End();
        }
    }
}
