/*
 * Shows a screen with the Sorry background texture and an empty menu. Once started, it runs the
 * base start, plays the menu-back sound and sets the engine state to EXIT.
 */
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BravoRa.Engine.Audio;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class SorryScreen : GameScreen
    {
        public SorryScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            //This is needed to avoid a default image.
            menu = new GameMenu("", 0,0);
            
            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Sorry"));
        }

        public override void MenuStart(ObjectLibrary objectLibrary)
        {
            base.MenuStart(objectLibrary);
            Audio.Audio.MenuBack();
            // Set last, after the base start and the sound have run.
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.EXIT;
        }
    }//end class SorryScreen
}
