/*
 * Runs the whole game in a Windows form and checks the results in the engine statics, the
 * user-settings XML and the G2L log files. The preferences fact starts the game, walks into play,
 * works the pause menu key by key, exits to save, and then starts again to see the saved values
 * read back. The shipped settings file is written back and reloaded in finally, even when an
 * assert fails. The game-over fact executes BravoRa.exe in its own application domain with an Idle
 * hook. That hook starts a worker thread that invokes the form for its engine steps and returns
 * one space-separated result through the domain's data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BravoRa.App;
using BravoRa.Engine;
using BravoRa.Engine.EventControl;
using BravoRa.Engine.EventControl.EventTypes;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Init;
using BravoRa.Engine.Menus;
using BravoRa.Engine.Utilities;
using BravoRa.Game;
using Xunit;
using EngineState = BravoRa.Engine.Globals.Enums_Engine.EngineState;
using Microsoft.Xna.Framework.Input;
using XKeys = Microsoft.Xna.Framework.Input.Keys;

namespace BravoRa.Tests
{
    // Pause menu and preferences, game over with the post-test survey and the logs (J9, J10).
    public class PauseGameOverTests
    {
        /// <summary>
        /// A relative path, resolved against the current directory that each fact sets to the test
        /// base directory.
        /// </summary>
        const string settingsFile = "_xml/UserSettings/UserSettings.xml";

        static string Preference(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(settingsFile);
            // Reads the value attribute of the child element with that name; a missing element
            // throws.
            return doc.DocumentElement[name].Attributes["value"].Value;
        }

        // J9: the pause key pauses as player 0; arrows turn ShadowMap1 and Music off and pick one
        // light source; Enter commits and resumes, one light source with ShadowMap2 off; on EXIT the
        // preferences are saved, and the next start reads them back.
        [Fact]
        public void PauseMenu_ChangesOptions_SavedOnExit_ReadAtStart()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The shipped text is kept so finally can restore it.
            string shipped = File.ReadAllText(settingsFile);
            try
            {
                using (Form form = new Form())
                {
                    BravoRaGame game = EngineCoreTests.StartGame(form);
                    // These start true, as the shipped file sets them.
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.True(Statics_Engine.SystemSettings.music);
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap2);
                    EngineCoreTests.WalkToGame(game);

                    EngineCoreTests.Press(game, XKeys.Escape);
                    Assert.Equal(EngineState.GAME_PAUSE, Statics_Engine.SystemSettings.gameState);
                    Assert.Equal(0, Statics_Engine.PlayerSettings.playerThatPaused);

                    // Invert, Rumble, ShadowMap1 ... Light Sources, Music
                    foreach (XKeys key in new[] { XKeys.Down, XKeys.Down, XKeys.Right, XKeys.Down, XKeys.Down, XKeys.Down, XKeys.Down, XKeys.Right, XKeys.Down, XKeys.Right })
                    {
                        EngineCoreTests.Press(game, key);
                    }
                    // Still true: menu changes take effect only when Enter commits them.
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap1);
                    EngineCoreTests.Press(game, XKeys.Enter);
                    Assert.Equal(EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);
                    // -1 means no player holds the pause.
                    Assert.Equal(-1, Statics_Engine.PlayerSettings.playerThatPaused);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.False(Statics_Engine.SystemSettings.music);
                    // Sound effects were not touched by any key.
                    Assert.True(Statics_Engine.SystemSettings.soundFX);
                    Assert.True(Statics_Engine.SystemSettings.singleLightSource);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap2);

                    // The game's own pause screen, registered after the engine's, commits alike.
                    Statics_Engine.SystemSettings.enableShadowMap2 = true;
                    Statics_Engine.PlayerSettings.playerThatPaused = 0;
                    new BravoRa.Game.Menus.PauseScreen(EngineState.GAME_PAUSE).MenuStart(BravoRaEngine.objectLibrary);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap2);

                    Statics_Engine.SystemSettings.gameState = EngineState.EXIT;
                    // Two frames let the engine handle EXIT, which saves the preferences, before
                    // the form is disposed.
                    game.RunOneFrame();
                    game.RunOneFrame();
                }
                Assert.Equal("No", Preference("EnableShadowMap1"));
                Assert.Equal("No", Preference("MusicEnabled"));
                Assert.Equal("Yes", Preference("SoundEffects"));
                Assert.Equal("No", Preference("EnableShadowMap2"));

                // Setting them true first shows that the second start overwrites them from the
                // file.
                Statics_Engine.SystemSettings.enableShadowMap1 = true;
                Statics_Engine.SystemSettings.music = true;
                Statics_Engine.SystemSettings.enableShadowMap2 = true;
                using (Form form = new Form())
                {
                    EngineCoreTests.StartGame(form);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.False(Statics_Engine.SystemSettings.music);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap2);
                }
            }
            finally
            {
                File.WriteAllText(settingsFile, shipped);
                // Loads the restored file back into the statics for later facts.
                XML.LoadUserPreferences();
            }
        }

        // J10 in the running program (bin/BravoRa.exe is the entry assembly of its own domain, so
        // the compiler panel compiles): the keys walk into the level, a program is compiled and run,
        // then the last level change ends the game: the game-over screen shows the total score, the
        // post-test survey is raised and both G2L logs, with the compile and run records, are
        // written once.
        [Fact]
        public void GameOver_RaisesPostTest_WritesLogsOnce()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(bin);
            AppDomain program = AppDomain.CreateDomain("BravoRa-J10", null, new AppDomainSetup { ApplicationBase = bin });
            // Runs inside the new domain, so the Idle hook is registered there before the program
            // starts.
            program.DoCallBack(HookEndTheGame);
            // Returns only after the program's message loop ends.
            program.ExecuteAssembly(Path.Combine(bin, "BravoRa.exe"));
            string result = (string)program.GetData("result");
            AppDomain.Unload(program);
            // In order: game state, the first 11 characters of the score label, the
            // compiler-button record, the compile-and-run record, the positional log,
            // launchPostTest, and whether the log reappeared after deletion.
            Assert.Equal("FINALIZE_G2LSTUFF Total Score True True True False False", result);
        }

        static void HookEndTheGame()
        {
            // Idle fires once the program's message loop is running with its form open.
            Application.Idle += EndTheGame;
        }

        static void EndTheGame(object sender, EventArgs e)
        {
            // Unhooked on the first call, so only one worker thread is ever started.
            Application.Idle -= EndTheGame;
            Form form = Application.OpenForms[0];
            // Runs a step on the form's thread through Invoke and returns its value.
            Func<Func<object>, object> ui = step => form.Invoke(step);
            new Thread(() =>
            {
                string result;
                try
                {
                    Thread.Sleep(1000);
                    // Presses Enter up to 60 times, about 370 ms apart, until the game reaches
                    // GAME_MODE.
                    for (int i = 0; i < 60 && !EngineState.GAME_MODE.Equals(ui(() => Statics_Engine.SystemSettings.gameState)); i++)
                    {
                        Keyboard.SetKey(XKeys.Enter, true);
                        Thread.Sleep(120);
                        Keyboard.SetKey(XKeys.Enter, false);
                        Thread.Sleep(250);
                    }
                    ui(() =>
                    {
                        CompilerControl.studentCode = "public class Test { public static void MyFunction() { System.Console.WriteLine(1); } }";
                        TextWriter console = Console.Out;
                        CompilerControl.compilerControl.CompileCode();
                        CompilerControl.compilerControl.RunCode();
                        // Console.Out is put back, so output after the run goes where it went
                        // before.
                        Console.SetOut(console);
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml("<GameEvent typeID=\"LevelChangeEvent\" nextLevel=\"-1\"/>");
                        // A level change to -1 is queued, which the engine handles as the end of
                        // the game.
                        GameEventHandler.GameEvents.Add(new LevelChangeEvent(doc.DocumentElement));
                        return null;
                    });
                    // Waits up to 10 s for the log, then another 500 ms for its writes to finish.
                    for (int t = 0; t < 100 && !File.Exists("-G2Llog.txt"); t++) Thread.Sleep(100);
                    Thread.Sleep(500);
                    string[] log = File.ReadAllLines("-G2Llog.txt");
                    result = ui(() => Statics_Engine.SystemSettings.gameState) + " " + ui(() => ScoreLabel(form))
                        + " " + log.Any(l => l.Contains("Student hit compiler button")) + " " + log.Any(l => l.Contains("[Compiler output]"))
                        + " " + File.Exists("-G2LPositionalLog.txt") + " " + BravoRaEngine.launchPostTest;
                    // Both logs are deleted, and after a second the main log must not exist again,
                    // showing it was written once.
                    File.Delete("-G2Llog.txt");
                    File.Delete("-G2LPositionalLog.txt");
                    Thread.Sleep(1000);
                    result += " " + File.Exists("-G2Llog.txt");
                }
                catch (Exception ex) { result = ex.ToString(); }
                AppDomain.CurrentDomain.SetData("result", result);
                // Ending the form's message loop lets ExecuteAssembly return.
                form.BeginInvoke((Action)Application.ExitThread);
            }).Start();
        }

        // The first label of the game-over screen's menu.
        static string ScoreLabel(Form form)
        {
            BravoRaGame game = Find<BravoRaGame>(form);
            // menuSystem is a private field declared on BravoRaEngine and read from the game
            // instance.
            MenuSystem menuSystem = (MenuSystem)typeof(BravoRaEngine).GetField("menuSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            GameScreen gameOver = menuSystem.gameScreens.First(g => g.GetEngineState() == EngineState.FINALIZE_G2LSTUFF);
            GameMenu menu = (GameMenu)typeof(GameScreen).GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gameOver);
            // Substring throws if the title is shorter than 11 characters.
            return menu.GetMenuElement(0).GetTitle().Substring(0, 11);
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth first: a direct child is taken before searching inside it, and null means
                // no control of type T was found.
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }
    }
}
