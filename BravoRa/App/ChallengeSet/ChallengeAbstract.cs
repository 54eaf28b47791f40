/*
 * Base class for the challenges: it holds the id, the dialogue lines with their counter and
 * maximum, and the default source template. Its virtual methods grade code and run the visual
 * result, and they return true by default. Subclasses call the base grading check first and call
 * setExpPoints after a success, which turns the shared triesNumber into experience points.
 */
using System.Xml;
using System.Collections.Generic;
using BravoRa.Game.Controllers;
using BravoRa.Game.Globals;
using BravoRa.Engine.Utilities;
using Microsoft.Xna.Framework;
using BravoRa.Engine.Globals;

namespace BravoRa.App.ChallengeSet
{
    public class ChallengeAbstract
    {
        public int id;
        public List<string> challengeDialogue = new List<string>();
        public int dialogueCounter = 0;
        public int dialogueMax = 0;
        
        public string challengeSource= @"
using System;

class Test
{
    public static void MyFunction()
        {
            // Insert student code here
        }
}";
        public string outputSource = "";

        public ChallengeAbstract(XmlNode problemNode)
        {
            dialogueMax = problemNode.ChildNodes.Count;
            
        }
        public virtual string GetScaffolding()
        {
            return challengeSource;
        }
        public virtual bool ValidateStudentCode(string studentCode, string studentOutput)
        {
            
            return true;
        }
        public virtual bool RunVisualization()
        {
            

            dialogueCounter = 0; //Reset it to execute dialogue again
            return true;
        }

        public void NonControllerBasedTerrainMod(TerrainModRequest request)
        {
            GameController.NonControllerBasedTerrainMod(request);
        }
        /// <summary>
        /// Adds the scoringMetric entry at row triesNumber and column currentChallengeNumber, then
        /// resets the counter; once triesNumber has reached sMRows, no points are added and the
        /// counter is left as it is.
        /// </summary>
        public virtual bool setExpPoints()
        {
            if (Statics_Game.GameSettings.triesNumber < Statics_Game.GameSettings.sMRows)
            {
                Statics_Game.GameSettings.experiencePoints += Statics_Game.GameSettings.scoringMetric[Statics_Game.GameSettings.triesNumber, Statics_Game.GameSettings.currentChallengeNumber];
                Statics_Game.GameSettings.triesNumber = 0;
            }
            else
            {
                  Statics_Game.GameSettings.experiencePoints = Statics_Game.GameSettings.experiencePoints;
            
            }
            return true;
        }
    }

    
}
