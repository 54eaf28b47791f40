/*
 * Tests for the compiler panel, the three bridge challenges, the instruction dialogue and the
 * surveys, run in two ways. Some tests build controls directly in the test domain and read their
 * private fields through Field and RaiseEngineEvent. Others use RunInProgram, which starts
 * BravoRa.exe in its own application domain and passes it the name of a private static body
 * method. StartBody runs that body on a worker thread whose ui delegate marshals each step to the
 * program's UI thread, and the body's string comes back through domain data. All of these tests
 * share static state in CompilerControl, Statics_Engine and Statics_Game, so each test sets that
 * state before it builds or runs anything.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravoRa.App;
using BravoRa.App.ChallengeSet;
using BravoRa.App.Surveys;
using BravoRa.Engine;
using BravoRa.Engine.Compiler;
using BravoRa.Engine.EventControl;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Init;
using BravoRa.Engine.Utilities;
using BravoRa.Game.Globals;
using Xunit;

namespace BravoRa.Tests
{
    // Compiler panel, challenges, instructions and surveys (J3, J17-J20).
    public class AppTests
    {
        // Right answers of the three challenges, as a student types them.
        static readonly string[] rightCode =
        {
            "using System;\nusing BravoRa.Engine.Compiler;\npublic class Test\n{\n    public static void MyFunction()\n    {\n"
                + string.Concat(Enumerable.Range(1, 10).Select(i => "        CompilerMethods.buildBridge(" + i + ");\n")) + "    }\n}\n",
            "using System;\nusing BravoRa.Engine.Compiler;\npublic class Test\n{\n    public static void MyFunction()\n    {\n        int step = 1;\n"
                + "        while (step < 11)\n        {\n            CompilerMethods.buildBridge(step);\n            step ++;\n        }\n    }\n}\n",
            "using System;\nusing BravoRa.Engine.Compiler;\npublic class Test\n{\n    public static void MyFunction()\n    {\n"
                + "        bool isBubble = true;\n        int bubbleCounter = 3;\n        int step = 1;\n"
                + "        while (isBubble && bubbleCounter >= 0)\n        {\n            while (step < 11)\n            {\n"
                + "                CompilerMethods.buildBridge(step);\n                step ++;\n            }\n"
                + "            CompilerMethods.burstBubble(bubbleCounter, isBubble);\n            bubbleCounter --;\n        }\n"
                + "        isBubble = false;\n        Console.WriteLine(isBubble);\n    }\n}\n",
        };
        /// <summary>
        /// Ten lines, "You built step 1 of the bridge." through step 10, each ending in a newline.
        /// </summary>
        static readonly string steps = string.Concat(Enumerable.Range(1, 10).Select(i => "You built step " + i + " of the bridge.\n"));
        /// <summary>
        /// Challenge 3 adds four bubble lines and "False". Its outer loop runs with bubbleCounter
        /// at 3, 2, 1 and 0. Only the first pass builds steps, because step is already 11
        /// afterwards. The loop stops at -1, and then isBubble is set to false and printed.
        /// </summary>
        static readonly string[] rightOutput = { steps, steps, steps + "You popped bubble 3.\nYou popped bubble 2.\nYou popped bubble 1.\nYou popped bubble 0.\nFalse\n" };

        /// <summary>
        /// Steps run in a fixed order: working directory, quest data, an instruction control, then
        /// the level index, all before the CompilerControl constructor runs and reads them.
        /// </summary>
        static CompilerControl NewCompilerPanel(int challenge)
        {
            // XML.LoadQuestInfo and later file reads resolve relative paths against the working
            // directory, which another test may have moved.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            XML.LoadQuestInfo();
            // The instance is discarded, so it is built only for what its constructor leaves in
            // static state.
            new InstructionControl();
            // The level index is set before the panel is constructed, so its constructor sees the
            // chosen challenge.
            Statics_Engine.levelIndex = challenge;
            return new CompilerControl();
        }

        /// <summary>
        /// Reads a non-public instance field declared on the runtime type of o. GetField does not
        /// find private fields of base classes, and an unknown name makes GetValue throw a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Raises a private static event of BravoRaEngine by invoking its delegate field with
        /// (null, EventArgs.Empty). The field is null until a handler subscribes, so something must
        /// subscribe before this call.
        /// </summary>
        static void RaiseEngineEvent(string name)
        {
            ((Delegate)typeof(BravoRaEngine).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DynamicInvoke(null, EventArgs.Empty);
        }

        // J3 in the running program: Undock moves the compiler panel into the shell's child form and collapses the
        // left panel; Dock puts it back and expands the panel.
        [Fact]
        public void CompilerPanel_UndocksAndDocksInTheProgram()
        {
            // After Undock: panel in the child form, child form shown, left panel hidden, menu
            // text "Dock". After Dock: panel back in the left panel, child form hidden, left panel
            // shown, text "Undock".
            Assert.Equal("True True False Dock|True False True Undock", RunInProgram("UndockAndDockInTheProgram"));
        }

        static string UndockAndDockInTheProgram(Func<Func<object>, object> ui)
        {
            // The whole check runs as one step on the UI thread, so the controls are touched from
            // the thread that owns them.
            return (string)ui(() =>
            {
                IUCAD shell = UCADInterfaceControl._UCAD_Interface;
                ToolStripItem undock = CompilerControl.menuStripPointer.Items["undockToolStripMenuItem"];
                // The same menu item toggles, and its text tells which action the next click
                // performs.
                undock.PerformClick();
                string result = (CompilerControl.compilerControl.Parent == shell.UCAD_ChildForm) + " " + shell.UCAD_ChildForm.Visible + " " + shell.UCAD_Left_Panel.Visible + " " + undock.Text + "|";
                undock.PerformClick();
                return result + (CompilerControl.compilerControl.Parent == shell.UCAD_Left_Panel) + " " + shell.UCAD_ChildForm.Visible + " " + shell.UCAD_Left_Panel.Visible + " " + undock.Text;
            });
        }

        // J17 in the running program, with a level loaded: starter code and first dialogue line shown; Run before
        // compile; Compile with an error; Compile clean. J18: that program, while-looping without buildBridge, gets
        // each challenge's own message.
        [Fact]
        public void CompilerPanel_CompilesInTheProgram()
        {
            // Expected parts in order: starter code shown, first dialogue line, Run refused,
            // starter code fails with sanity 11, two clean compiles, then one message from each
            // challenge.
            Assert.Equal("True|Welcome, builder! The sea cuts you off from the next island: you need a bridge.|You must compile before you can run!|True 11|Compile Successful\n|Compile Successful\n|"
                + "Do not use a while loop in your code.  Use brute force instead.  Try again.|You need to pass the variable step into the buildBridge method.|"
                + "Check your while loop - isBubble is first and the bubbleCounter is second.  Ampersands are &&.  Try again.|", RunInProgram("CompileInTheProgram"));
        }

        static string CompileInTheProgram(Func<Func<object>, object> ui)
        {
            // Runs on the worker thread, because LoadLevel waits and must not block the UI thread.
            LoadLevel(ui);
            return (string)ui(() =>
            {
                CompilerControl panel = CompilerControl.compilerControl;
                RichTextBox output = Field<RichTextBox>(panel, "outputTextBox");
                // The code window must hold challenge 0's scaffolding, and the dialogue box must
                // start with its first line.
                string result = (CompilerControl.richTextBox_CodeWindow.Text == CompilerControl.challengeList[0].GetScaffolding()) + "|" + InstructionControl.dialogTextBoxPointer.Lines[0] + "|";
                // Running before any compile writes the refusal into the output box.
                panel.RunCode();
                result += output.Text + "|";
                // Compiling the unedited scaffolding must fail and set the trigger sanity to 11.
                CompilerControl.studentCode = CompilerControl.richTextBox_CodeWindow.Text;
                result += panel.CompileCodeWithOutput().StartsWith("Errors building") + " " + GameEventHandler.CurrentGameConditions.triggerSanity + "|";
                // Only warnings here (an unused local), and the result must still read "Compile
                // Successful".
                CompilerControl.studentCode = "public class Test { public static void MyFunction() { int unused = 1; } }";
                result += panel.CompileCodeWithOutput() + "|";
                // Prints the bridge lines with a while loop but never calls buildBridge.
                CompilerControl.studentCode = "public class Test { public static void MyFunction() { int step = 1; while (step < 11) { System.Console.WriteLine(\"You built step \" + step + \" of the bridge.\"); step ++; } } }";
                result += panel.CompileCodeWithOutput() + "|";
                // The same compiled program is run and judged under each challenge number in turn,
                // without recompiling, so each message comes from that challenge's own check.
                for (int i = 0; i < 3; i++)
                {
                    Statics_Game.GameSettings.currentChallengeNumber = i;
                    panel.RunCode();
                    result += output.Text + "|";
                }
                return result;
            });
        }

        // J18 in the running program: each right answer compiled and run in the compiler panel shows its output,
        // marks the problem finished and raises the level's terrain at the middle of its bridge; Refresh moves on.
        [Fact]
        public void Challenges_RightCodeBuildsTheBridgeInTheProgram()
        {
            // Each entry reads: challenge number, problem finished, expected output present,
            // terrain raised, then the number after Refresh. Refresh runs only for the first two,
            // so the last number stays at 2.
            Assert.Equal("0 True True True 1|1 True True True 2|2 True True True 2|", RunInProgram("BuildBridgesInTheProgram"));
        }

        static string BuildBridgesInTheProgram(Func<Func<object>, object> ui)
        {
            // Middle of each bridge in terrain grid units (Challenge1..3.RunVisualization).
            int[,] bridgeMiddle = { { 52, 103 }, { 95, 55 }, { 60, 20 } };
            string result = "";
            LoadLevel(ui);
            for (int i = 0; i < 3; i++)
            {
                // The lambda captures the loop variable i, which all iterations share. It reads
                // the right bridge only because each ui call finishes before i changes.
                Func<float> height = () => BravoRaEngine.objectLibrary.terrain.GetTerrainHeight(bridgeMiddle[i, 0], bridgeMiddle[i, 1]);
                // The height before the run is the baseline, and the terrain must rise above it.
                float before = (float)ui(() => height());
                result += ui(() =>
                {
                    // rightCode[i] also relies on the shared i, and it is read while this UI step
                    // runs.
                    CompilerControl.studentCode = rightCode[i];
                    CompilerControl.compilerControl.CompileCode();
                    CompilerControl.compilerControl.RunCode();
                    return Statics_Game.GameSettings.currentChallengeNumber + " " + Statics_Game.GameSettings.isProblemFinished + " "
                        + Field<RichTextBox>(CompilerControl.compilerControl, "outputTextBox").Text.Contains(rightOutput[i]) + " ";
                });
                // The terrain rises over later frames rather than inside RunCode, so the check
                // polls. A timeout shows up as False in the next line, not as an exception.
                Wait(ui, () => height() > before);
                result += (float)ui(() => height()) > before;
                // Refresh after the last challenge is skipped, so its number is read unchanged.
                if (i < 2)
                    ui(() => { CompilerControl.compilerControl.refreshToolStripMenuItem_Click(null, null); return null; });
                result += " " + ui(() => Statics_Game.GameSettings.currentChallengeNumber) + "|";
            }
            // The program's own console writes still work after a Run.
            ui(() => { Console.WriteLine(); return null; });
            return result;
        }

        // In the program: the compiler runs the class and method it is asked for, and no other; a program with only
        // warnings runs; a method that throws gives null, with its error on the console.
        [Fact]
        public void CSharpCompiler_RunsTheNamedMethodAndReportsItsFailure()
        {
            // "Test" is the type of the object Execute returns, and only "test " is printed, so
            // First.Run never runs. The two Trues are the null results for a method that throws.
            Assert.Equal("Test test |True True|Plugin plugin", RunInProgram("ExecuteInTheProgram"));
        }

        static string ExecuteInTheProgram(Func<Func<object>, object> ui)
        {
            // The console is captured to read what the compiled code writes, then restored in the
            // finally block for the rest of the program.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                string source = "public class First { public void Run() { System.Console.Write(\"first \"); } }\n"
                    + "public class Test { public static void MyFunction() { int unused = 1; System.Console.Write(\"test \"); } }";
                // The source compiles with only a warning, for the unused local, and still runs.
                string result = CSharpCompiler.Execute(source, "Test", "MyFunction", null).GetType().Name + " " + output + "|";

                // MyFunction is an instance method here, and it throws on every call.
                Assembly throwing = CSharpCompiler.CompileCode("public class Test { public void MyFunction() { throw new System.Exception(); } }").CompiledAssembly;
                object callingObject = null;
                // Both Execute overloads must return null when the method throws: one named by
                // class and method, one that picks the method itself through the ref object.
                result += (CSharpCompiler.Execute(throwing, "Test", "MyFunction", null) == null) + " " + (CSharpCompiler.Execute(throwing, null, ref callingObject) == null) + "|";

                // A plugin after a helper type that has no parameterless method of its own.
                output.GetStringBuilder().Clear();
                Assembly plugin = CSharpCompiler.CompileCode("public class Helper { public int Twice(int x) { return 2 * x; } }\n"
                    + "public class Plugin { public void Run() { System.Console.Write(\"plugin\"); } }").CompiledAssembly;
                // With no names given, Execute must pass over Helper, whose only method takes a
                // parameter, and run Plugin.Run. The object it returns is a Plugin.
                return result + CSharpCompiler.Execute(plugin, null, ref callingObject).GetType().Name + " " + output;
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        // Save writes the code in the panel; a second save of the same challenge replaces the first.
        [Fact]
        public void CompilerPanel_SaveReplacesTheSavedCode()
        {
            // The panel is built for challenge 0, which matches the problem0.txt that the
            // assertions read.
            CompilerControl panel = NewCompilerPanel(0);
            string root = Path.Combine(Path.GetTempPath(), "AppTests-save");
            Directory.CreateDirectory(Path.Combine(root, "__Game/Compiler/Logs"));
            // With the working directory at root/a/b/c, the expected log sits three directories
            // up, under root/__Game/Compiler/Logs.
            Directory.CreateDirectory(Path.Combine(root, "a/b/c"));
            string saved = Path.Combine(root, "__Game/Compiler/Logs/problem0.txt");
            // Deleting the log first keeps an earlier run's file from counting.
            File.Delete(saved);
            // The private click handler is called directly through reflection, with no form shown.
            MethodInfo save = typeof(CompilerControl).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                Directory.SetCurrentDirectory(Path.Combine(root, "a/b/c"));
                foreach (string code in new[] { "first program", "second program" })
                {
                    CompilerControl.richTextBox_CodeWindow.Text = code;
                    save.Invoke(panel, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                // The finally block restores the working directory even if a save throws, since
                // other tests resolve files against it.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            }
            // Exactly two lines must remain, and the last must be the second save's text.
            Assert.Equal("second program", File.ReadAllLines(saved).Last());
            Assert.Equal(2, File.ReadAllLines(saved).Length);
        }

        static void Wait(Func<Func<object>, object> ui, Func<bool> done)
        {
            // Checks up to 300 times, 100 ms apart, so it gives up after about 30 seconds. Each
            // check runs on the UI thread. A timeout returns without error, so callers must check
            // the state themselves.
            for (int t = 0; t < 300 && !(bool)ui(() => done()); t++)
                Thread.Sleep(100);
        }

        // Loads the first level as the loading screen does, and waits until the game runs it.
        static void LoadLevel(Func<Func<object>, object> ui)
        {
            // The flag is set on the UI thread, as the loading screen sets it. The game loop then
            // loads the level.
            ui(() => Statics_Engine.GameSettings.LoadLevel = true);
            // Both the engine state and a non-null terrain are required before the level counts as
            // running.
            Wait(ui, () => Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE && BravoRaEngine.objectLibrary.terrain != null);
        }

        // Runs the static method named body in the program started from bin/BravoRa.exe in an application domain
        // of its own: there the exe is the entry assembly, so the compiler hands the student's code DWEngine.
        // body runs on a thread of its own once the program idles, with ui running a step on the program's UI
        // thread; the program exits when body returns, and its result comes back.
        static string RunInProgram(string body)
        {
            // The prerequisite keys that the start script makes, so that GameForm shows the shell, not the Installer.
            foreach (string key in new[] { "net framework setup/ndp/v2.0.50727", "directx", "xna/framework/v2.0" })
                Directory.CreateDirectory("/etc/mono/registry/LocalMachine/software/microsoft/" + key);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The new domain's base is the test's bin directory, so BravoRa.exe and its assemblies
            // load from there.
            AppDomain program = AppDomain.CreateDomain("BravoRa", null, new AppDomainSetup { ApplicationBase = bin });
            // The body's name crosses into the new domain as domain data, and StartBody reads it
            // back.
            program.SetData("body", body);
            // The idle hook is registered inside the new domain before the program starts, so it
            // catches the program's first idle.
            program.DoCallBack(StartBodyWhenIdle);
            Directory.SetCurrentDirectory(bin);
            // This blocks until the program's entry point returns, which happens once StartBody
            // ends the message loop.
            program.ExecuteAssembly(Path.Combine(bin, "BravoRa.exe"));
            // This holds the body's string, or the text of any exception it threw, so a failing
            // assertion shows that text.
            string result = (string)program.GetData("result");
            AppDomain.Unload(program);
            return result;
        }

        static void StartBodyWhenIdle()
        {
            Application.Idle += StartBody;
        }

        static void StartBody(object sender, EventArgs e)
        {
            // Idle fires again and again, so the handler removes itself first to start the body
            // only once.
            Application.Idle -= StartBody;
            // The first open form is the target for every Invoke from the worker.
            Form form = Application.OpenForms[0];
            // Body methods must be private, static, take the ui delegate and return a string.
            MethodInfo body = typeof(AppTests).GetMethod((string)AppDomain.CurrentDomain.GetData("body"), BindingFlags.NonPublic | BindingFlags.Static);
            // Control.Invoke blocks the worker until the step has run on the UI thread, and
            // returns its value or rethrows its exception.
            Func<Func<object>, object> ui = step => form.Invoke(step);
            // A separate thread lets the UI thread keep pumping messages, which the game frames
            // and the Invoke calls need.
            new Thread(() =>
            {
                string result;
                try { result = (string)body.Invoke(null, new object[] { ui }); }
                catch (Exception ex) { result = ex.ToString(); }
                // The result is stored before exit is requested, so it is there when
                // ExecuteAssembly returns.
                AppDomain.CurrentDomain.SetData("result", result);
                // ExitThread is queued onto the UI thread, so the message loop ends there.
                form.BeginInvoke((Action)Application.ExitThread);
            }).Start();
        }

        // The checks each challenge makes, in its order: each case breaks one thing of the right answer ("out:" in its output);
        // the right answers pass in Challenges_RightCodeBuildsTheBridgeInTheProgram.
        [Theory]
        [InlineData(0, "MyFunction()", "MyFunction() // for", "Do not use a for loop in your code.  Use brute force instead.  Try again.")]
        [InlineData(0, "out:step 1 ", "step 2 ", "The first int you pass into the bridgeBuilder method must be 1.  Try again.")]
        [InlineData(0, "out:step 10 ", "step 9 ", "The final int you pass into the bridgeBuilder method must be 10.  Try again.")]
        [InlineData(1, "while (step < 11)", "for (;step < 11;)", "Do not use a for loop in your code.  Use a while loop instead.  Try again.")]
        [InlineData(1, "while (step < 11)", "if (step < 11)", "Use a while loop.  Try again.")]
        [InlineData(1, "out:step 1 ", "step 2 ", "The first int you pass into the bridgeBuilder method must be 1.  Try again.")]
        [InlineData(1, "out:step 10 ", "step 9 ", "The final int you pass into the bridgeBuilder method must be 10.  Try again.")]
        [InlineData(2, "while (step < 11)", "while (step <= 10)", "Check your second while loop - make sure you are counting it ten times and that the equality is correct.  Try again.")]
        [InlineData(2, "step ++", "step += 1", "Check your bridge counter - make sure you are incrementing the number.  Try again.")]
        [InlineData(2, "bubbleCounter --", "bubbleCounter -= 1", "Check your bomb counter - make sure you are decrementing the number.  Try again.")]
        [InlineData(2, "out:step 1 ", "step 2 ", "The first int you pass into the bridgeBuilder method must be 1.  Try again.")]
        [InlineData(2, "out:step 10 ", "step 9 ", "The final int you pass into the bridgeBuilder method must be 10.  Try again.")]
        [InlineData(2, "out:bubble 0.", "bubble -1.", "Check your bomb counter - make sure you are decrementing the number and that you end at 0.  Try again.")]
        [InlineData(2, "isBubble = false;", "isBubble = !isBubble;", "Print out the results of the boolean in the Console.WriteLine statement.")]
        public void Challenge_ValidatesCodeAndOutput(int challenge, string from, string to, string message)
        {
            // Only the panel's static state is needed, so the returned panel is not kept.
            NewCompilerPanel(challenge);
            // The preset shows that validation overwrote the message instead of leaving an old
            // one.
            CompilerControl.customErrorMessage = "earlier message";
            // With "out:", the fault goes into the expected output and the code stays right. For
            // example, "out:step 1 " with "step 2 " makes the first line "You built step 2 of the
            // bridge." The trailing space keeps "step 10 " from matching.
            bool inOutput = from.StartsWith("out:");
            // Replace changes every occurrence of from in the code.
            string code = inOutput ? rightCode[challenge] : rightCode[challenge].Replace(from, to);
            string output = inOutput ? rightOutput[challenge].Replace(from.Substring(4), to) : rightOutput[challenge];
            // Each broken case must fail validation and set that challenge's message.
            Assert.False(CompilerControl.challengeList[challenge].ValidateStudentCode(code, output));
            Assert.Equal(message, CompilerControl.customErrorMessage);
        }

        // J19: Next shows the challenge's next dialogue line.
        [Fact]
        public void Instructions_NextShowsNextLine()
        {
            CompilerControl panel = NewCompilerPanel(1);
            // The form is shown so the button can be selected, since PerformClick does nothing for
            // a control that is not visible.
            Form form = new Form();
            InstructionControl instructions = new InstructionControl();
            form.Controls.Add(instructions);
            form.Show();
            // resetText starts the dialogue over before Next is clicked.
            panel.resetText();
            Field<Button>(instructions, "continueDialogue").PerformClick();
            // The first two lines must match challenge 2's first two dialogue entries.
            Assert.Equal(CompilerControl.challengeList[1].challengeDialogue.Take(2), InstructionControl.dialogTextBoxPointer.Lines.Take(2));
            form.Close();
        }

        // J20: the engine's pre-test opens the survey; Start, Next, Previous page through it; Finished saves;
        // the post-test opens the post survey only once the game is over.
        [Fact]
        public void Surveys_PageAndSave()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The student ID names the saved file, here AppTests-Survey.txt in the base directory.
            Statics_Engine.PlayerSettings.studentIDNumber = "AppTests";
            File.Delete("AppTests-Survey.txt");
            // The control is built before the event is raised, so its handler is subscribed and
            // the delegate field is not null.
            SurveyControl surveys = new SurveyControl();
            RaiseEngineEvent("onSurveyPretest");
            SurveyForm form = Field<SurveyForm>(surveys, "surveyForm");
            Assert.True(form.Visible);

            Field<Button>(form, "startSurvey").PerformClick();
            RichTextBox question = Field<RichTextBox>(form, "QuestionBox");
            Assert.Equal("How much have you programmed before?", question.Text);
            ((RadioButton)form.radioButtonGB.Controls[2]).Checked = true;
            Field<Button>(form, "NextButton").PerformClick();
            Assert.Equal("What does a while loop do?", question.Text);
            // Two Previous clicks from the second question go past the first and land on "What
            // ends a while loop?", so paging back does not stop at the first question.
            Field<Button>(form, "PreviousButton").PerformClick();
            Field<Button>(form, "PreviousButton").PerformClick();
            Assert.Equal("What ends a while loop?", question.Text);
            Field<Button>(form, "FinishedButton").PerformClick();
            Assert.False(form.Visible);
            Assert.Contains("How much have you programmed before? - A lot", File.ReadAllLines("AppTests-Survey.txt"));

            // In GAME_MODE the post-test event must leave the pre-test questions in place.
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_MODE;
            RaiseEngineEvent("onSurveyPosttest");
            Assert.Equal("How much have you programmed before?", Survey.questionList[0].problem);
            // In FINALIZE_G2LSTUFF the post-test loads the post questions and shows a new survey
            // form.
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.FINALIZE_G2LSTUFF;
            RaiseEngineEvent("onSurveyPosttest");
            Assert.Equal("What does a while loop do?", Survey.questionList[0].problem);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is SurveyForm && f != form && f.Visible);
        }
    }
}
