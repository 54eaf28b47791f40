/*
 * Screen shown while a level loads: it draws a loading background and, on each draw, raises the
 * flag that asks the game to load the level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Stream;
using static BravoRa.Stream.Enums_Stream;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class LoadingScreen : GameScreen
    {
        const int glyphPositionX = 537;
        const int glyphPositionY = 242;
        const int glyphSize = 64;
        Texture2D glyphTexture;
        float rotation = 0f;

        public LoadingScreen(EngineState GameEngineState)
            : base(GameEngineState)
        {
            this.menu = new GameMenu("", 0,0);
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Loading"));
            this.glyphTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/GamePicture");
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // The flag is set after base.Draw, so the load is requested only once this screen has
            // been drawn at least once.
            Statics_Engine.GameSettings.LoadLevel = true;
        }
    }
}
