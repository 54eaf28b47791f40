/*
 * Shows a game over menu with a continue prompt and fills in the final score statistics on its
 * first Update.
 */
using BravoRa.Engine.Menus;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Game.Globals;
using Microsoft.Xna.Framework;
using BravoRa.Engine.GameObjects;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Audio;

namespace BravoRa.Game.Menus
{
    public class GameOverScreen : GameScreen
    {
        private bool needsUpdate = true;
        public GameOverScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            menu = new GameMenu("Game Over!", 100, 100);
            menu.AddMenuButton("Press F12 to continue");
        }

        public override void Update(ObjectLibrary objectLibrary)
        {
            base.Update(objectLibrary);

            // Labels are appended, so the flag keeps them from being added again on every later
            // Update.
            if (needsUpdate)
            {
                needsUpdate = false;
                menu.AddLabel("Total Score:       " + Statics_Game.GameSettings.TotalScore());
                menu.AddLabel("");
                menu.AddLabel("");
                // Minutes are fractional, so 90 elapsed seconds show as 1.5.
                menu.AddLabel("Number of Mins:    " + Statics_Engine.LevelSettings.gameTimer.Elapsed.TotalSeconds / 60f);
                menu.AddLabel("Coins Collected:   " + Statics_Game.GameSettings.coinsCollected);
                menu.AddLabel("Experience Points: " + Statics_Game.GameSettings.experiencePoints);
            }
        }
    }
}
