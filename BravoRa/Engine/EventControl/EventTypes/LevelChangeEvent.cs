/*
 * Event that switches level by writing its target index into both the engine's level index and the
 * game's challenge number, then choosing the next engine state. Any index other than -1 leads to
 * the instruction screen.
 */
using System.Xml;

namespace BravoRa.Engine.EventControl.EventTypes
{
    public class LevelChangeEvent : GameEvent
    {
        public int _nextLevel;
        public int nextLevel
        {
            get { return this._nextLevel; }
            set { _nextLevel = value; }
        }

        public LevelChangeEvent(XmlNode node)
            : base(node)
        {
            // Without a nextLevel attribute the target is level 0.
            if (node.Attributes["nextLevel"] != null)
            {
                this.nextLevel = int.Parse(node.Attributes["nextLevel"].Value);
            }
            else
            {
                this.nextLevel = 0;
            }
        }

        public override void FireEvent()
        {
            BravoRa.Engine.Globals.Statics_Engine.levelIndex = this.nextLevel;
            // The challenge number keeps the raw value, so after -1 it stays -1 while levelIndex
            // is reset to 0 below.
            BravoRa.Game.Globals.Statics_Game.GameSettings.currentChallengeNumber = this.nextLevel;

            if (BravoRa.Engine.Globals.Statics_Engine.levelIndex != -1)
            {
                BravoRa.Engine.Globals.Statics_Engine.SystemSettings.gameState =
                    BravoRa.Engine.Globals.Enums_Engine.EngineState.INSTRUCTION_SCREEN;
            }
            else if (BravoRa.Engine.Globals.Statics_Engine.levelIndex == -1)
            {
                // -1 marks the end: the index goes back to 0, and the state moves to
                // FINALIZE_G2LSTUFF, whose game-over screen flags the post test.
                BravoRa.Engine.Globals.Statics_Engine.levelIndex = 0;

                BravoRa.Engine.Globals.Statics_Engine.SystemSettings.gameState = 
                    BravoRa.Engine.Globals.Enums_Engine.EngineState.FINALIZE_G2LSTUFF;
            }

            this.isFinished = true;
        }
    } 
}
