/*
 * Defines the third challenge, which combines an outer bubble-popping while loop with an inner
 * bridge-building loop and a bool flag. The scaffold holds only comments that describe where each
 * variable, loop and call goes. Grading compares the student's source against exact text fragments
 * for both loop headers and for the counter updates. It then checks the output for the step 1 and
 * step 10 bridge lines and for bubbles 3 down to 0, and finally looks for the text "false". Every
 * outcome logs, adds one to triesNumber and sets or clears CompilerControl.customErrorMessage;
 * RunVisualization builds the bridge afterwards.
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
    public class Challenge3 : ChallengeAbstract
    {
       
      
        string noForLoops = "for";

        /// <summary>
        /// Loop headers are matched character for character, spacing included: while (isBubble
        /// &amp;&amp; bubbleCounter &gt;= 0) passes, but while(isBubble &amp;&amp; bubbleCounter
        /// &gt;= 0) and while (bubbleCounter &gt;= 0 &amp;&amp; isBubble) both fail.
        /// </summary>
        string whileCheck = "while (isBubble && bubbleCounter >= 0)";
        /// <summary>
        /// Requires the inner loop to be written as while (step &lt; 11); with step starting at 1,
        /// steps 1 through 10 are built, which matches the two bridge output checks.
        /// </summary>
        string whileCheck2 = "while (step < 11)";
        /// <summary>
        /// Each counter update may take either of two spellings, and either must match exactly;
        /// step++ without the space, or step += 1, matches neither.
        /// </summary>
        string stepCounter1 = "step ++";
        string stepCounter2 = "step = step + 1";
        string bombCounter1 = "bubbleCounter --";
        string bombCounter2 = "bubbleCounter = bubbleCounter - 1";
        string outCheckBridge1 = "You built step 1 of the bridge.";
        string outCheckBridge2 = "You built step 10 of the bridge.";
        /// <summary>
        /// Each of the four bubble lines is tested with Contains, so all of them must be present,
        /// but their order is not checked.
        /// </summary>
        string outCheckBomb3 = "You popped bubble 3.";
        string outCheckBomb2 = "You popped bubble 2.";
        string outCheckBomb1 = "You popped bubble 1.";
        string outCheckBomb0 = "You popped bubble 0.";

        /// <summary>
        /// Loads each child's text attribute into challengeDialogue; the base constructor has
        /// already recorded the child count in dialogueMax.
        /// </summary>
        public Challenge3(XmlNode problemNode) : base(problemNode)
        {
            id = 3;
            foreach (XmlNode node in problemNode)
            {
                challengeDialogue.Add(node.Attributes["text"].Value);
            }

        }
        public override string GetScaffolding()
        {
            

            // The scaffold contains no statements, only comments, so the student writes every
            // declaration, loop and call.
            challengeSource = @"using System;
using BravoRa.Engine.Compiler;

public class Test
{
    public static void MyFunction()
        {
            // insert three variables here
            // bool isBubble
            // int bubbleCounter
            // int step

       
            
            // insert first while loop logic here
            // use two checks and && (ampersand) them together
           
                {

                // insert second while loop logic here
                {
                    // Call the CompilerMethods.buildBridge(int)

                    // increment step

                }
                //  Call the CompilerMethods.burstBubble(int, bool)
                
                // decrement bubbleCounter
                
            }
            // set bool to false
           
            // Write the result of the bool using Console.WriteLine();
           
        }
}
";
            
            return challengeSource;
        }
        /// <summary>
        /// The checks form a single chain and the first failure decides the message: no "for", the
        /// outer header, the inner header, a step increment, a bubbleCounter decrement, the step 1
        /// line at the start of the output, the step 10 line, all four bubble lines, and last the
        /// text "false" anywhere in the code.
        /// </summary>
        public override bool ValidateStudentCode(string studentCode, string studentOutput)
        {
            if (!base.ValidateStudentCode(studentCode, studentOutput))
            {

                return false;

            }
            else if (!studentCode.Contains(noForLoops))
            {

                // The "for" test above is a plain substring test, so those three letters anywhere
                // in the code, such as in a comment or a longer word, send it to the final else.
                if (studentCode.Contains(whileCheck))
                {
                    if (studentCode.Contains(whileCheck2))
                    {
                        if (studentCode.Contains(stepCounter1) || studentCode.Contains(stepCounter2))
                        {
                            if (studentCode.Contains(bombCounter1) || studentCode.Contains(bombCounter2))
                            {
                                // Bridge output is checked before bubble output, so a run with a
                                // wrong first step reports the bridge message even if the bubble
                                // lines are also missing.
                                if (studentOutput.StartsWith(outCheckBridge1))
                                {
                                    if (studentOutput.Contains(outCheckBridge2))
                                    {
                                        if (studentOutput.Contains(outCheckBomb3) && studentOutput.Contains(outCheckBomb2) && studentOutput.Contains(outCheckBomb1) && studentOutput.Contains(outCheckBomb0))
                                        {
                                            // Any occurrence of the text false satisfies this last
                                            // check, whether it is the assignment isBubble = false
                                            // or some other use.
                                            if (studentCode.Contains("false"))
                                            {
                                                // As in the other challenges, triesNumber is raised
                                                // before setExpPoints reads it, so the winning
                                                // attempt picks the scoringMetric row; for instance
                                                // a success after two failures reads row 3 if sMRows
                                                // is greater than 3.
                                                Statics_Game.GameSettings.triesNumber += 1;
                                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " -  [Success Message] Student input and output correct [End Success Message]");
                                                CompilerControl.customErrorMessage = null;
                                                base.setExpPoints();
                                                                                                return true;
                                            }
                                            else
                                            {

                                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student did not change boolean [End Error Message]");
                                                CompilerControl.customErrorMessage = "Print out the results of the boolean in the Console.WriteLine statement.";
                                                Statics_Game.GameSettings.triesNumber += 1;
                                                return false;

                                            }

                                        }
                                        else
                                        {

                                            Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student bomb output incorrect [End Error Message]");
                                            CompilerControl.customErrorMessage = "Check your bomb counter - make sure you are decrementing the number and that you end at 0.  Try again.";
                                            Statics_Game.GameSettings.triesNumber += 1;
                                            return false;

                                        }

                                    }
                                    else
                                    {

                                        Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student bridge 2 output incorrect [End Error Message]");
                                        CompilerControl.customErrorMessage = "The final int you pass into the bridgeBuilder method must be 10.  Try again.";
                                        Statics_Game.GameSettings.triesNumber += 1;
                                        return false;

                                    }
                                }
                                else
                                {


                                    Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student bridge 1 output incorrect [End Error Message]");
                                    CompilerControl.customErrorMessage = "The first int you pass into the bridgeBuilder method must be 1.  Try again.";
                                    Statics_Game.GameSettings.triesNumber += 1;
                                    return false;

                                }

                            }
                            else
                            {
                                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student used bridge counter correctly [End Error Message]");
                                CompilerControl.customErrorMessage = "Check your bomb counter - make sure you are decrementing the number.  Try again.";
                                Statics_Game.GameSettings.triesNumber += 1;
                                return false;
                            }
                        }
                        else
                        {

                            Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student used bomb counter correctly [End Error Message]");
                            CompilerControl.customErrorMessage = "Check your bridge counter - make sure you are incrementing the number.  Try again.";
                            Statics_Game.GameSettings.triesNumber += 1;
                            return false;

                        }
                    }
                    else
                    {


                        Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student used a second while loop correctly [End Error Message]");
                        CompilerControl.customErrorMessage = "Check your second while loop - make sure you are counting it ten times and that the equality is correct.  Try again.";
                        Statics_Game.GameSettings.triesNumber += 1;
                        return false;

                    }
                }
                else
                {

                    Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student used a first while loop correctly [End Error Message]");
                    CompilerControl.customErrorMessage = "Check your while loop - isBubble is first and the bubbleCounter is second.  Ampersands are &&.  Try again.";
                    Statics_Game.GameSettings.triesNumber += 1;
                    return false;

                }
            }
            else
            {

                Logging.G2LLogList.Add(DateTime.Now.ToString() + " - [Error Message] - Student used a for loop [End Error Message]");
                CompilerControl.customErrorMessage = "Do not use a for loop in your code.  Use a while loop instead.  Try again.";
                Statics_Game.GameSettings.triesNumber += 1;
                return false;

            }
            
        }
        /// <summary>
        /// Sends one CreateBridge request from bridgeStartingPos2 to destructionLOC, which share z
        /// = 20 and differ only in x (85 and 35), then marks the problem finished and returns true.
        /// </summary>
        public override bool RunVisualization()
        {


            float challengeComplete = 6;
            int height = 2;



            Vector3 bridgeStartingPos1 = new Vector3(0, 0, 20);
            Vector3 bridgeStartingPos2 = new Vector3(85, 0, 20);
            Vector3 destructionLOC = new Vector3(35, 0, 20);

            
            TerrainModRequest request = new TerrainModRequest(challengeComplete,bridgeStartingPos2,destructionLOC,height, Engine.Globals.Enums_Engine.TerrainModType.CreateBridge);
            NonControllerBasedTerrainMod(request);
            
            Statics_Game.GameSettings.isProblemFinished = true;

            return true;
        }
    
    
    
    }
}
