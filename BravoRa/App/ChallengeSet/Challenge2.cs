/*
 * Defines the second bridge challenge, which teaches a while loop driven by a counter. The
 * scaffold declares step = 1 and increments it around a bare buildBridge call. Grading requires
 * that the code avoid "for", contain "while" and pass the counter as buildBridge(step). It also
 * requires that the output start with the step 1 line and include the step 10 line. Each outcome
 * logs a message, adds one to triesNumber and sets or clears CompilerControl.customErrorMessage,
 * and RunVisualization then builds the bridge in the terrain.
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
    public class Challenge2 : ChallengeAbstract
    {
        #region Globals
        string noForLoops = "for";
        string whileChecks = "while";
        /// <summary>
        /// Must appear exactly, with no spaces inside the parentheses; buildBridge( step ) or a
        /// counter with another name fails this test.
        /// </summary>
        string checkCounter = "buildBridge(step)";
        string outCheckBridge1 = "You built step 1 of the bridge.";
        string outCheckBridge2 = "You built step 10 of the bridge.";
        #endregion
        /// <summary>
        /// Same dialogue loading as the other challenges: each child's text attribute is appended
        /// in order, and the base constructor has already set dialogueMax to the child count.
        /// </summary>
        public Challenge2(XmlNode problemNode) : base(problemNode)
        {
            id = 2;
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
            // Method to build the bridges
            // You need to give the method an int
            int step = 1;
           
                CompilerMethods.buildBridge();

step ++;
            
        }
}
";

            return  challengeSource;
        }
        /// <summary>
        /// The checks run in a fixed order and the first failure decides the message: for, then
        /// while, then buildBridge(step), then the two output lines. For example, code with a while
        /// loop that calls buildBridge(1) is rejected with the pass-the-variable message before its
        /// output is looked at.
        /// </summary>
        public override bool ValidateStudentCode(string studentCode, string studentOutput)
        {
            if (!base.ValidateStudentCode(studentCode, studentOutput))
            {

                return false;
            }
            else
            {
                if (!studentCode.Contains(noForLoops))
                {
                    if (studentCode.Contains(whileChecks))
                    {
                        if(studentCode.Contains(checkCounter))
                        {
                        if (studentOutput.StartsWith(outCheckBridge1))
                        {
                            if (studentOutput.Contains(outCheckBridge2))
                            {
                                // Incrementing before setExpPoints means the attempt that succeeds
                                // is counted when the scoringMetric row is chosen.
                                Statics_Game.GameSettings.triesNumber += 1;
                                CompilerControl.customErrorMessage = null;


                                Logging.G2LLogList.Add(DateTime.Now.ToString()+" - [Success Message] Student input and output correct [End Success Message]");
                                base.setExpPoints();
                                return true;
                            }
                            else
                            {

                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Output 2 incorrect [End Error Message]");
                                CompilerControl.customErrorMessage = "The final int you pass into the bridgeBuilder method must be 10.  Try again.";
                                Statics_Game.GameSettings.triesNumber += 1;
                                return false;
                            }
                        }
                        else
                        {

                            Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Output 1 incorrect [End Error Message]");
                            CompilerControl.customErrorMessage = "The first int you pass into the bridgeBuilder method must be 1.  Try again.";
                            Statics_Game.GameSettings.triesNumber += 1;
                            return false;
                        }
                    }
                    else
                    {
                        Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student did not place the counter correctly for the method[End Error Message]");
                        CompilerControl.customErrorMessage = "You need to pass the variable step into the buildBridge method.";
                        Statics_Game.GameSettings.triesNumber += 1;
                        return false;
                        }
                    }
                    else
                    {
                        Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student used a while loop correctly [End Error Message]");
                        CompilerControl.customErrorMessage = "Use a while loop.  Try again.";
                        Statics_Game.GameSettings.triesNumber += 1;
                        return false;
                    }
                }
                else
                {
                    Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] Student used a for loop [End Error Message]");
                    CompilerControl.customErrorMessage = "Do not use a for loop in your code.  Use a while loop instead.  Try again.";
                    Statics_Game.GameSettings.triesNumber += 1;
                    return false;
                }
            }
        }
        public override bool RunVisualization()
        {


            float challengeComplete = 6;
            int height = 2;

            

            Vector3 bridgeStartingPos1 = new Vector3(95, 0, 00);
            Vector3 bridgeStartingPos2 = new Vector3(95, 0, 82);
            Vector3 destructionLOC = new Vector3(95, 0, 28);

            
            // The two positions passed here share x = 95 and differ only in z (82 and 28);
            // challengeComplete and height go into the request unchanged.
            TerrainModRequest request = new TerrainModRequest(challengeComplete,bridgeStartingPos2,destructionLOC,height, Engine.Globals.Enums_Engine.TerrainModType.CreateBridge);
            NonControllerBasedTerrainMod(request);
              // Setting isProblemFinished after the terrain request is handed off tells the shared
              // game settings this challenge is done; the method always returns true.
              Statics_Game.GameSettings.isProblemFinished = true;

            return true;
        }



    }
}
