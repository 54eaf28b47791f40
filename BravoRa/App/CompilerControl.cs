using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using BravoRa.Engine;
using System.IO;
using System.Threading;

using BravoRa.App.ChallengeSet;

using BravoRa.Engine.Compiler;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Game.Globals;
using BravoRa.Engine.EventControl;
using CSTextEditor;
using BravoRa.Stream;
using System.Drawing;
using Microsoft.Xna.Framework.Graphics;

namespace BravoRa.App
{
    public partial class CompilerControl : UserControl
    {
        public delegate void Output_EventHandler(string message);
        /// <summary>
        /// This counts failed compiles of the problem unsuccessfulProblem for the attempt log.
        /// </summary>
        int unsuccessfulCompiles = 0;            //The number of unsuccessful compiles
        int unsuccessfulProblem = 0;
        private CompilerResults compilerResults; //The results of our compile (Warnings and errors)
        private bool docked = true;
            
        private PrettyCompilerControl prettyCompilerControl;//pretty text editor for compiler

        /// <summary>
        /// The constructor overwrites this, so the last instance built wins.
        /// </summary>
        public static CompilerControl compilerControl;//pointer
        public static List<ChallengeAbstract> challengeList;
        public static MenuStrip menuStripPointer;
        public static ToolStripMenuItem refreshPointer;

        public static RichTextBox richTextBox_CodeWindow;
        public static string customErrorMessage;
        public static string studentCode;
        private string cleanedStudentCode;


        //Initialize the compiler
        public CompilerControl()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            LoadChallenges();

            menuStripPointer = this.menuStrip1;
            richTextBox_CodeWindow = codeTextBox;

            BravoRaEngine.onLevelChange += Load_OnLevelChange;

            // Saves a static pointer to this instance to
            // allow us to call updates and whatnot in other classes
            compilerControl = this;

            //Adjust the numberLabel to match the font of codeTextBox
            numberLabel.Font = new Font(codeTextBox.Font.FontFamily, codeTextBox.Font.Size);
        }

        //Event which is thrown if we move levels
        public void Load_OnLevelChange(EventArgs e) // DO NOT REMOVE THE EVENTARGS, THIS WILL BREAK THE UCAD eventhandler!
        {
            // resetText sets this back to false unless the challenge number is -1.
            Statics_Game.GameSettings.isProblemFinished = true;
            resetText();
        }

        
        //Loads challenges from xml data set
        private void LoadChallenges()
        {
            challengeList = new List<ChallengeAbstract>();
            // Only ids 1, 2 and 3 map to a challenge class, and other ids are skipped. The list
            // follows XML node order and is indexed by currentChallengeNumber, so the node order
            // must match the level indices. A missing or non-numeric id throws.
            for (int i = 0; i < XML.ChallengeNodes.Count; i++)
            {
                if (int.Parse(XML.ChallengeNodes[i].Attributes["id"].Value) == 3)
                    challengeList.Add(new Challenge3(XML.ChallengeNodes[i]));
                if (int.Parse(XML.ChallengeNodes[i].Attributes["id"].Value) == 1)
                    challengeList.Add(new Challenge1(XML.ChallengeNodes[i]));
                if (int.Parse(XML.ChallengeNodes[i].Attributes["id"].Value) == 2)
                    challengeList.Add(new Challenge2(XML.ChallengeNodes[i]));
            }
            // The level index must fall inside challengeList, or the scaffolding lookup below
            // throws.
            Statics_Game.GameSettings.currentChallengeNumber = Statics_Engine.levelIndex;
            codeTextBox.Text = challengeList[Statics_Game.GameSettings.currentChallengeNumber].GetScaffolding();
            InstructionControl.dialogTextBoxPointer.Text += 
                challengeList[Statics_Game.GameSettings.currentChallengeNumber].challengeDialogue[challengeList[Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter] 
                    + "\r\n";
        }

        public string CompileCodeWithOutput()
        {
            CompileCode();
            return outputTextBox.Text;
        }


        //This function will set started the compiling of the code
        public void CompileCode()
        {
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Button Message] Student hit compiler button [End Button Message]");
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add("\r\n" + "[Student Code] - " + "\r\n");
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add(cleanedStudentCode + "\r\n" + "[End Student Code]" + "\r\n");
           
            // Compiles the static studentCode, which is whatever the last Compile click copied
            // from the text box.
            compilerResults = CSharpCompiler.CompileCode(studentCode);

            if (compilerResults.Errors.HasErrors)
            {
                StringBuilder buffer = new StringBuilder();
                buffer.AppendFormat("Errors building {0} into {1}\n\n", studentCode, compilerResults.PathToAssembly);

                foreach (CompilerError compileError in compilerResults.Errors)
                {
                    buffer.Append(compileError.ToString());
                    buffer.Append("\n");
                }
                if (unsuccessfulProblem != Statics_Game.GameSettings.currentChallengeNumber)
                    unsuccessfulCompiles = 0;
                unsuccessfulProblem = Statics_Game.GameSettings.currentChallengeNumber;
                unsuccessfulCompiles++;

                // Set on every failed compile.
                GameEventHandler.CurrentGameConditions.triggerSanity = 11;

                outputTextBox.Text = buffer.ToString();
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Error Message] There were errors in the code [End Error Message] ");
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(buffer.ToString());
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(" [Record Message] This is the " + unsuccessfulCompiles + " attempt at this problem. [End Record Message] ");
   
            }

            // This branch and the one above are exclusive, so exactly one message is written per
            // compile; warnings alone still compile.
            if (!compilerResults.Errors.HasErrors)
            {
                outputTextBox.Text = "Compile Successful\n";
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Success Message] There were no errors in the code [End Success Message] ");
                
            }
        }

        //This function will execute the code
        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunCode();
        }

        public void RunCode()
            {
            // compilerResults is null only before the first compile. After a failed compile it
            // holds the errors, and Run leaves the output as it is.
            if (compilerResults == null)
            {
                outputTextBox.Text = "You must compile before you can run!";
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Error Message] Student tried to run without compiling first. [End Error Message]");
            }
            else
            {
                if (!compilerResults.Errors.HasErrors)
                {
                   // -- This entire block of code 
                   //    below is to capture output from C# compiler
                    System.IO.StringWriter output = new System.IO.StringWriter();
                    // The redirect must happen before Execute so the student's Console output
                    // lands in this writer.
                    Console.SetOut(output);

                    // The compiled code must define class Test with MyFunction. This call sits
                    // outside the try, so the NullReferenceException handler covers only the
                    // display and validation steps.
                    CSharpCompiler.Execute(compilerResults.CompiledAssembly, "Test", "MyFunction", null);
                    try
                    {
                        // Appends, so the "Compile Successful" line stays above the program
                        // output.
                        outputTextBox.Text += output.ToString();
                        BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Compiler output] - ");
                        BravoRa.Engine.Utilities.Logging.G2LLogList.Add(output.ToString() + "[End Compiler output]" + "\r\n");



                        // Validation sees both the source and the captured output.
                        if (challengeList[Statics_Game.GameSettings.currentChallengeNumber].ValidateStudentCode(studentCode, output.ToString()) == true)
                        {
                            // Once the problem is finished, further correct runs skip the
                            // visualization. resetText clears the flag again for the next problem.
                            if (!Statics_Game.GameSettings.isProblemFinished)
                            {
                                challengeList[Statics_Game.GameSettings.currentChallengeNumber].RunVisualization();
                                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Success Message] Bridge " + Statics_Game.GameSettings.currentChallengeNumber + " built successfully. [End Success Message]");
                                // The flag is set only below the last index. With 3 challenges,
                                // index 2 never marks the problem finished, so Refresh cannot move
                                // the index to 3, where challengeList has no entry.
                                if (Statics_Game.GameSettings.currentChallengeNumber < challengeList.Count - 1)
                                {
                                    Statics_Game.GameSettings.isProblemFinished = true;

                                }
                                }
                        }
                        else
                        {
                            outputTextBox.Text = customErrorMessage;
                        }

                        // This is logged on both the pass and fail paths.
                        BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Custom Error Message] " + customErrorMessage + " [End Custom Error Message]");
                    }
                    catch (System.NullReferenceException error)
                    {
                        outputTextBox.Text = error.ToString();
                        BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Compiler output] - ");
                    }
                    ScrolltoText();
                }
            }
        }

        //This function will open the compiler gui

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Button Message] Compiler panels opened [End Button Message]");
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add("\r\n[Game Message] Student is on problem number " + Statics_Game.GameSettings.currentChallengeNumber);
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add("Student is on island number " + Statics_Game.GameSettings.currentChallengeNumber + " [End Game Message] " + "\r\n");
            BravoRaEngine.Deactivate();

            if (Statics_Engine.PlayerSettings.doResetText)
            {
                resetText();
            }
            // Only the depth range is carried over. The other viewport fields keep the struct
            // defaults.
            Viewport updateView = new Viewport();
            updateView.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            updateView.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport = updateView;
        }
        
        
        //This function will close the compiler gui
        private void closeCompilerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString() + " - " + "[Button Message] Compiler panels closed [End Button Message] ");
            BravoRaEngine.Activate();
            Viewport updateView = new Viewport();
            updateView.MinDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MinDepth;
            updateView.MaxDepth = Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.MaxDepth;

            Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport = updateView;

        }

        
        //This function will save our current porgram
        private void saveButton_Click(object sender, EventArgs e)
        {
            String fileName = "problem"+Statics_Game.GameSettings.currentChallengeNumber +".txt";
            String filePath = "../../../__Game/Compiler/Logs/" + fileName;
            StreamWriter streamW = null;
            // A later save of the same challenge replaces the earlier one. The path is relative to
            // the working directory.
            FileStream fileS = File.Open(filePath, FileMode.Create, FileAccess.Write);

            streamW = new StreamWriter(fileS);
            // The first line is the timestamp, and the code follows it.
            streamW.WriteLine(DateTime.Now);
            streamW.Write(codeTextBox.Text);
            streamW.Close();
        }

        //This function takes the student's code from the text box and compiles it
        private void compileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            studentCode = codeTextBox.Text;
            // The cleaned copy is only for the log. Compilation uses the untrimmed studentCode.
            cleanedStudentCode = studentCode.Trim();
            // Only \n is replaced, so any \r stays in the logged text.
            cleanedStudentCode = cleanedStudentCode.Replace('\n', ' ');
            CompileCode();
        }

        //This function is used to reset text box on refresh button call
        public void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(Statics_Game.GameSettings.isProblemFinished && Statics_Game.GameSettings.currentChallengeNumber < challengeList.Count - 1)
            {
                Statics_Game.GameSettings.currentChallengeNumber++;

                resetText();
                resetText();
            }
            else
                resetText();
        }

        //This function is used to scroll the text box and update it
        public void ScrolltoText()
        {
            // Putting the caret at the end makes ScrollToCaret show the newest output.
            outputTextBox.SelectionStart = outputTextBox.Text.Length;
            outputTextBox.ScrollToCaret();
            outputTextBox.Select();
        }

        //This function resets the text in all text boxes
        public void resetText()
        {
            // -1 means there is no current challenge, so nothing is reset.
            if(Statics_Game.GameSettings.currentChallengeNumber != -1)
            {
                // The dialogue restarts from its first entry.
                challengeList[Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter = 0;
                InstructionControl.dialogTextBoxPointer.Text = "";
                outputTextBox.Text = "";
                codeTextBox.Text = "";
                codeTextBox.Text = challengeList[Statics_Game.GameSettings.currentChallengeNumber].GetScaffolding();
                InstructionControl.dialogTextBoxPointer.Text +=
                    challengeList[Statics_Game.GameSettings.currentChallengeNumber].challengeDialogue[challengeList[Statics_Game.GameSettings.currentChallengeNumber].dialogueCounter]
                        + "\r\n";
                // Clearing the flag lets the next correct run show the visualization.
                Statics_Game.GameSettings.isProblemFinished = false;
            }
        }


        //This function updates our number label
        private void updateNumberLabel()
        {
            Point pos = new Point(0, 0);
            //get index of first visible char
            int index1 = codeTextBox.GetCharIndexFromPosition(pos);
            //get its line number
            int line1 = codeTextBox.GetLineFromCharIndex(index1);
            //goto last char of RichTextBox
            pos.X = ClientRectangle.Width;
            // These are this control's bounds, not codeTextBox's, used as the bottom-right probe
            // point.
            pos.Y = ClientRectangle.Height;
            int index2 = codeTextBox.GetCharIndexFromPosition(pos);
            int line2 = codeTextBox.GetLineFromCharIndex(index2);
            //get Y cordinate of last char
            pos = codeTextBox.GetPositionFromCharIndex(index2);
            //prevents flickering
            numberLabel.Text = "";
            for (int l = line1; l <= line2 + 1; ++l)
                numberLabel.Text += (l + 1) + "\n";
    
        }

        #region Text Box Events

        private void codeTextBox_TextChanged(object sender, EventArgs e)
        {
            updateNumberLabel();
        }

        private void codeTextBox_VScroll(object sender, EventArgs e)
        {
            //get top coordinate of the first char
            int y = codeTextBox.GetPositionFromCharIndex(0).Y % (codeTextBox.Font.Height + 1);
            //set panel's startpoint = -y
            numberLabel.Location = new Point(0, y);
            updateNumberLabel();
            
        }

        private void codeTextBox_Resize(object sender, EventArgs e)
        {
            // The handler ignores its arguments, so null is fine.
            codeTextBox_VScroll(null, null);
            //Just calls the load vscroll function.
        }

        private void codeTextBox_FontChanged(object sender, EventArgs e)
        {
            updateNumberLabel();
            codeTextBox_VScroll(null, null);
            //Updates when our font size changes (Usually when we miss keystrokes)
        }
        #endregion

        #region CSCompilerMode Events

        //We launch the pretty compiler in a different thread
        private void cSCompilerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Threading.Thread newThread = new System.Threading.Thread(new System.Threading.ThreadStart(compilerForm));
            // Windows Forms controls need an STA thread. The form runs its own message loop there.
            newThread.SetApartmentState(System.Threading.ApartmentState.STA);
            newThread.Start();
        }

        //The test pretty compiler control form in its own thread, so we don't hog our data
        private void compilerForm()
        {
            // This must come before any control is created on this thread.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            prettyCompilerControl = new PrettyCompilerControl();
            prettyCompilerControl.textEditorControl1.Text = challengeList[Statics_Game.GameSettings.currentChallengeNumber].GetScaffolding();
            System.Windows.Forms.Application.Run(prettyCompilerControl);
        }

        #endregion


        //Undocks the compiler into an external window,
        //or docks it back into the left panel
        private void undockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (docked)
            {
                // Clear empties the child form. Adding this control then takes it out of the left
                // panel.
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Controls.Clear();
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Controls.Add(this);
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Name = "CompilerForm";
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Text = "Compiler Form";
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.WindowState = FormWindowState.Maximized;
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.ControlBox = false;
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.MaximizeBox = false;
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.MinimizeBox = false;
                
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.ResumeLayout(false);
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Show();
                
                UCADInterfaceControl._UCAD_Interface.LeftPanelCollapse();
                undockToolStripMenuItem.Text = "Dock";
                docked = false;
            }
            else
            {
                // Everything else in the left panel is removed before the control returns.
                UCADInterfaceControl._UCAD_Interface.UCAD_Left_Panel.Controls.Clear();
                UCADInterfaceControl._UCAD_Interface.UCAD_Left_Panel.Controls.Add(this);
                UCADInterfaceControl._UCAD_Interface.UCAD_ChildForm.Hide();
                UCADInterfaceControl._UCAD_Interface.LeftPanelExpand();
                undockToolStripMenuItem.Text = "Undock";
                docked = true;
            }
        }

    }
}
