/*
 * A background-only screen that, as soon as it starts, calls Audio.MenuBack and sets the engine
 * state back to the title screen.
 */
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BravoRa.Engine.ObjectLib;
using BravoRa.Stream;
using BravoRa.Engine.Audio;

namespace BravoRa.Game.Menus
{
    public class SorryScreen : GameScreen
    {
        public SorryScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            menu = new GameMenu("", 0, 0);

            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Sorry"));
        }

        public override void MenuStart(ObjectLibrary objectLibrary)
        {
            base.MenuStart(objectLibrary);

            Audio.MenuBack();

            // Because gameState is set at start, the screen leaves for the title on the same start
            // that shows it.
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.TITLE_SCREEN;
        }
    }
}
