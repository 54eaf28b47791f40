using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Menus.GameScreens
{
    /// <summary>
    /// Shown before each level is loaded (also after a level change): the instructions picture,
    /// Start moves on to the loading screen.
    /// </summary>
    public class InstructionScreen : GameScreen
    {
        public InstructionScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            menu = new GameMenu("", 0, 0);
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/InstructionScreen"));
        }
    }
}
