/*
 * Shows the third instruction page as a full background image, with an empty menu and the base
 * screen's drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Controllers;
using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class InstructionPage3 : GameScreen
    {
        private Vector2 backgroundLocation, backgroundOrigin;
        public InstructionPage3(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            // An empty title at the origin means the page shows no menu text of its own, only the
            // background.
            menu = new GameMenu("", 0, 0);
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Screen3"));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
