/*
 * Pre-game screen that shows control instructions over a centred background and fixes the match
 * settings when the menu is started. The constructor builds the menu from labels only, so no
 * element can be selected. Update runs the controller check each frame, and Draw paints the
 * background before the menu. MenuStart writes a deathmatch setup of one human, five bots, a
 * four-kill limit and AI intelligence 8, then hands over to the base class.
 */
using BravoRa.Engine.ObjectLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Controllers;
using BravoRa.Game.Globals;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class GameSetup : GameScreen
    {
        //Background Textures
        private Texture2D storyModeTexture;
        private Texture2D deathMatchTexture;
        private Texture2D survivalTexture;
        private Texture2D lastmanTexture;

        public GameSetup(Enums_Engine.EngineState GameEngineState) :base(GameEngineState) 
        {
            menu = new GameMenu("Game Setup", 50f, 100f);
            menu.SetDrawMenuTitle(false);
            menu.AddLabel("Controls", Color.WhiteSmoke);
            // Empty labels act as blank lines, and each adds at least the 20 pixel gap in
            // GameMenu.Draw.
            menu.AddLabel("");
            menu.AddLabel("Movement Keys", Color.IndianRed);
            menu.AddLabel("W - Walk forward", Color.IndianRed);
            menu.AddLabel("A - Walk left", Color.IndianRed);
            menu.AddLabel("S - Walk backwards", Color.IndianRed);
            menu.AddLabel("D - Walk right", Color.IndianRed);
            menu.AddLabel("Mouse - Camera", Color.IndianRed);
            menu.AddLabel("");
            menu.AddLabel("");
            menu.AddLabel("Press Enter to start the game", Color.LightGreen);
            
            deathMatchTexture = Statics_Engine.SystemSettings.content
                .Load<Texture2D>("Content/_textures/ZenvoDor");
            SetBackground(deathMatchTexture, 0.5f);
        }

        public override void Update(ObjectLibrary objectLibrary)
        {
            base.Update(objectLibrary);

            int numOfPlayers = Statics_Engine.SystemSettings.TOTAL_PLAYERS;
            ControllerManager.CheckForControllers(objectLibrary);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (backgroundTexture != null)
            {
                // The texture's centre is placed at the window centre, drawn at its natural size
                // with layer depth 1.0.
                Vector2 position = new Vector2(
                    BravoRa.Stream.Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 2,
                    BravoRa.Stream.Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2
                    );
                Vector2 origin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);
                spriteBatch.Draw(
                    backgroundTexture, 
                    position, 
                    null, 
                    Color.White, 
                    0f, 
                    origin, 
                    new Vector2(1f, 1f), 
                    SpriteEffects.None, 
                    1.0f);
            }

            // The menu is drawn after the background within the same batch.
            menu.Draw(spriteBatch);
        }

        public override void MenuStart(ObjectLibrary objectLibrary)
        {
            // The settings are written before base.MenuStart runs, so they are already in place
            // when it does.
            GameSetupCommit();
            base.MenuStart(objectLibrary);
        }

        /// <summary>
        /// Writes fixed values into the shared engine and game settings; nothing on this screen
        /// lets the player change them.
        /// </summary>
        public void GameSetupCommit()
        {
            //Start Game
            Statics_Engine.GameSettings.numberOfHumansActive = 1;
            
            Statics_Game.GameSettings.gameType = Enums_Game.GameType.DEATHMATCH;
            Statics_Game.GameSettings.maxNumberOfKills = 4;

            Statics_Engine.GameSettings.botCount = 5;
            Statics_Game.AISettings.AI_INTELLIGENCE = 8;
        }
    }
}
