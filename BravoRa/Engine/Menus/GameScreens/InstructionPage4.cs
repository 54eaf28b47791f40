using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BravoRa.Stream;
using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Menus.GameScreens {
    /// <summary>
    /// Instruction page 4: a full-screen picture, Start moves on. The centres worked out below
    /// are not used in drawing.
    /// </summary>
    public class InstructionPage4 : GameScreen {
        private Vector2 backgroundLocation;
        private Vector2 backgroundOrigin;

        public InstructionPage4(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState) {
            menu = new GameMenu("", 0, 0);
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Screen4"));
            // Window centre in whole pixels; integer division drops the half-pixel on odd sizes,
            // e.g. a width of 1025 gives 512.
            backgroundLocation = new Vector2(Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 2, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2);
            // The origin is the texture centre, so drawing at backgroundLocation with this origin
            // centres the image.
            backgroundOrigin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);
        }

        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
        }
    }//end class InstructionPage4
}//end namespace Menus.GameScreens
