/*
 * Game-over screen whose menu shows the total score. On its first Update it sets
 * BravoRaEngine.launchPostTest and adds one score label; two flags stop later frames from
 * repeating either step. The score is read at that first Update, not at construction.
 */
using BravoRa.Engine.ObjectLib;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Globals;
using BravoRa.Game.Globals;
using Microsoft.Xna.Framework.Graphics;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class GameOverScreen : GameScreen
    {
        private bool needsUpdate = true;
        private bool surveyLaunched = false;

        public GameOverScreen(Enums_Engine.EngineState GameEngineState) :base(GameEngineState)
        {
            menu = new GameMenu("Game Over!", 0, 0);
        }

        public override void Update(ObjectLibrary objectLibrary)
        {
            base.Update(objectLibrary);

            if (!surveyLaunched)
            {
                surveyLaunched = true;
                BravoRaEngine.launchPostTest = true;
            }

            if (needsUpdate)
            {
                needsUpdate = false;

                menu.AddLabel("Total Score:       " + Statics_Game.GameSettings.TotalScore());
            }
        }
    }
}
