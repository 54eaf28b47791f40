/*
 * Defines the screen shown during loading. The constructor gives it an empty menu, sets the
 * Loading background and loads a second texture. Drawing is left to the base GameScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;

namespace BravoRa.Game.Menus
{
	/// <summary>
	/// Screen shown while the game loads.
	/// </summary>
	public class LoadingScreen : GameScreen
	{
        //Position of the glyph being drawn
        const int glyphPositionX = 537;
        const int glyphPositionY = 242;

        const int glyphSize = 64;

        float rotation = 0;

        Texture2D glyphTexture;

        public LoadingScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {

            menu = new GameMenu("", 0, 0);

            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Loading"));

            glyphTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/GamePicture");
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // Set after the base draw, so the flag becomes true only once the loading screen has
            // actually been drawn at least once.
            Statics_Engine.GameSettings.LoadScreenLoaded = true;
        }

    }
}
