/*
 * Defines the first bridge challenge: it hands the student a method skeleton with a single
 * buildBridge call, grades the compiled code and its console output, and on success builds a
 * bridge in the terrain. Grading runs the base check first. It then rejects any code holding the
 * text "for" or "while", so the ten calls must be written out one by one. Last, it requires the
 * output to start with the step 1 line and to contain the step 10 line. Each graded attempt adds
 * one to the shared triesNumber and sets or clears CompilerControl.customErrorMessage.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework;
using BravoRa.Game.Controllers;
using BravoRa.Game.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Game.Globals;
using BravoRa.Engine.Compiler;
using BravoRa.Engine.Utilities;

namespace BravoRa.App.ChallengeSet
{
    public class Challenge1 :ChallengeAbstract
    {
        #region Globals
        /// <summary>
        /// Both loop keywords are matched with string.Contains, an ordinal substring test, so those
        /// letters anywhere in the code count as a loop, even inside a longer word or a comment.
        /// </summary>
        string noForLoops = "for";
        string whileChecks = "while";
        string outCheckBridge1 = "You built step 1 of the bridge.";
        string outCheckBridge2 = "You built step 10 of the bridge.";
        #endregion
        public Challenge1(XmlNode problemNode):base(problemNode)
        {
            id = 1;
            // Copies the text attribute of every child node into challengeDialogue in document
            // order; a child without a text attribute makes the indexer return null, and the Value
            // access then throws.
            foreach (XmlNode node in problemNode)
            {
                challengeDialogue.Add(node.Attributes["text"].Value);
            }
            
        }
        public override string GetScaffolding()
        {
           challengeSource = @"using System;
using BravoRa.Engine.Compiler;

public class Test
{
    public static void MyFunction()
        {
            // This is the Method to build the bridges
            // You need to give the method an int

            CompilerMethods.buildBridge();

        }
}
";

            return  challengeSource;
        }
        public override bool ValidateStudentCode(string studentCode, string studentOutput)
        {
            if (!base.ValidateStudentCode(studentCode, studentOutput))
            {

                return false;

            }
            else
            {
                 string tripOutput = studentOutput.Normalize();
                if (!studentCode.Contains(noForLoops))
                {
                    if (!studentCode.Contains(whileChecks))
                    {
                        // Output rules: the output must begin with the step 1 line and contain the
                        // step 10 line somewhere after; the steps between them and their order are
                        // not checked.
                        if (studentOutput.StartsWith(outCheckBridge1))
                        {
                            if (studentOutput.Contains(outCheckBridge2))
                            {
                                // The counter is raised before setExpPoints reads it, so a
                                // first-try success scores from row 1 of scoringMetric and then,
                                // if that row exists, resets the counter to 0.
                                Statics_Game.GameSettings.triesNumber += 1;
                                
                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Success Message] Student input and output correct [End Success Message]");
                                CompilerControl.customErrorMessage = null;
                                base.setExpPoints();
                                return true;
                            }
                            else
                            {


                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student output is incorrect [End Error Message]");
                                CompilerControl.customErrorMessage = "The final int you pass into the bridgeBuilder method must be 10.  Try again.";
                                Statics_Game.GameSettings.triesNumber += 1;
                                return false;
                            }
                        }
                        else
                        {

                            Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student output is incorrect [End Error Message]");
                            CompilerControl.customErrorMessage = "The first int you pass into the bridgeBuilder method must be 1.  Try again.";
                            Statics_Game.GameSettings.triesNumber += 1;
                            return false;
                        }
                    }
                    else
                    {

                        Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student used a while loop [End Error Message]");
                        CompilerControl.customErrorMessage = "Do not use a while loop in your code.  Use brute force instead.  Try again.";
                        Statics_Game.GameSettings.triesNumber += 1;
                        return false;
                    }
                }
                else
                {

                    Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student used a for loop [End Error Message]");
                    CompilerControl.customErrorMessage = "Do not use a for loop in your code.  Use brute force instead.  Try again.";
                    Statics_Game.GameSettings.triesNumber += 1;
                    return false;
                }
            }
        }
        /// <summary>
        /// Sends one CreateBridge request between the two fixed positions and marks the problem
        /// finished; unlike the base version it leaves dialogueCounter unchanged.
        /// </summary>
        public override bool RunVisualization()
        {
            float challengeComplete = 6;
            int height = 2;
           


            Vector3 bridgeStartingPos1 = new Vector3(23, 0, 103);
            Vector3 bridgeStartingPos2 = new Vector3(81, 0, 103);
           

            TerrainModRequest request = new TerrainModRequest(challengeComplete,bridgeStartingPos1,bridgeStartingPos2,height, Engine.Globals.Enums_Engine.TerrainModType.CreateBridge);
            NonControllerBasedTerrainMod(request);
         
              Statics_Game.GameSettings.isProblemFinished = true;

            return true;
        }
        
         
    }
}
