/*
 * A picture-only instruction page whose Start follows GameScreen's path to the next engine state.
 */
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Menus.GameScreens
{
    /// <summary>
    /// Instruction page 1: a full-screen picture, Start moves on.
    /// </summary>
    public class InstructionPage1 : GameScreen
    {
        public InstructionPage1(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            // GameScreen.Draw calls menu.Draw unconditionally, so a menu must exist even though
            // this page has no options.
            menu = new GameMenu("", 0, 0);
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Screen1"));
        }
    }
}
