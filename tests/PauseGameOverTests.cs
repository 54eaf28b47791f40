using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
using XKeys = Microsoft.Xna.Framework.Input.Keys;

namespace BravoRa.Tests
{
    // Pause menu and preferences, game over with the post-test survey and the logs (J9, J10).
    public class PauseGameOverTests
    {
        const string settingsFile = "_xml/UserSettings/UserSettings.xml";

        static string Preference(string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(settingsFile);
            return doc.DocumentElement[name].Attributes["value"].Value;
        }

        // J9: the pause key pauses as player 0; arrows turn ShadowMap1 and Music off; Enter commits
        // and resumes; on EXIT the preferences are saved, and the next start reads them back.
        [Fact]
        public void PauseMenu_ChangesOptions_SavedOnExit_ReadAtStart()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string shipped = File.ReadAllText(settingsFile);
            try
            {
                using (Form form = new Form())
                {
                    BravoRaGame game = EngineCoreTests.StartGame(form);
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.True(Statics_Engine.SystemSettings.music);
                    EngineCoreTests.WalkToGame(game);

                    EngineCoreTests.Press(game, XKeys.Escape);
                    Assert.Equal(EngineState.GAME_PAUSE, Statics_Engine.SystemSettings.gameState);
                    Assert.Equal(0, Statics_Engine.PlayerSettings.playerThatPaused);

                    // Invert, Rumble, ShadowMap1 ... Light Sources, Music
                    foreach (XKeys key in new[] { XKeys.Down, XKeys.Down, XKeys.Right, XKeys.Down, XKeys.Down, XKeys.Down, XKeys.Down, XKeys.Down, XKeys.Right })
                    {
                        EngineCoreTests.Press(game, key);
                    }
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap1);
                    EngineCoreTests.Press(game, XKeys.Enter);
                    Assert.Equal(EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);
                    Assert.Equal(-1, Statics_Engine.PlayerSettings.playerThatPaused);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.False(Statics_Engine.SystemSettings.music);
                    Assert.True(Statics_Engine.SystemSettings.soundFX);

                    Statics_Engine.SystemSettings.gameState = EngineState.EXIT;
                    game.RunOneFrame();
                    game.RunOneFrame();
                }
                Assert.Equal("No", Preference("EnableShadowMap1"));
                Assert.Equal("No", Preference("MusicEnabled"));
                Assert.Equal("Yes", Preference("SoundEffects"));

                Statics_Engine.SystemSettings.enableShadowMap1 = true;
                Statics_Engine.SystemSettings.music = true;
                using (Form form = new Form())
                {
                    EngineCoreTests.StartGame(form);
                    Assert.False(Statics_Engine.SystemSettings.enableShadowMap1);
                    Assert.False(Statics_Engine.SystemSettings.music);
                    Assert.True(Statics_Engine.SystemSettings.enableShadowMap2);
                }
            }
            finally
            {
                File.WriteAllText(settingsFile, shipped);
                XML.LoadUserPreferences();
            }
        }

        // J10: the last level change ends the game: the game-over screen shows the total score,
        // the post-test survey is raised and both G2L logs, with the session's compile and run
        // records, are written once.
        [Fact]
        public void GameOver_RaisesPostTest_WritesLogsOnce()
        {
            int posttests = 0;
            BravoRaEngine.OnSurveyPosttest handler = (s, e) => posttests++;
            using (Form form = new Form())
            {
                BravoRaGame game = EngineCoreTests.StartGame(form);
                EngineCoreTests.WalkToGame(game);

                XML.LoadQuestInfo();
                new InstructionControl();
                CompilerControl panel = new CompilerControl();
                CompilerControl.studentCode = "public class Test { public static void MyFunction() { } }";
                TextWriter console = Console.Out;
                panel.CompileCode();
                panel.RunCode();
                Console.SetOut(console);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<GameEvent typeID=\"LevelChangeEvent\" nextLevel=\"-1\"/>");
                GameEventHandler.GameEvents.Add(new LevelChangeEvent(doc.DocumentElement));
                BravoRaEngine.onSurveyPosttest += handler;
                try
                {
                    game.RunOneFrame();
                    Assert.Equal(EngineState.FINALIZE_G2LSTUFF, Statics_Engine.SystemSettings.gameState);
                    game.RunOneFrame();
                    Assert.Equal(1, posttests);

                    string[] log = File.ReadAllLines("-G2Llog.txt");
                    Assert.Contains(log, l => l.Contains("Student hit compiler button"));
                    Assert.Contains(log, l => l.Contains("[Compiler output]"));
                    Assert.True(File.Exists("-G2LPositionalLog.txt"));

                    MenuSystem menuSystem = (MenuSystem)typeof(BravoRaEngine).GetField("menuSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                    GameScreen gameOver = menuSystem.gameScreens.First(g => g.GetEngineState() == EngineState.FINALIZE_G2LSTUFF);
                    GameMenu menu = (GameMenu)typeof(GameScreen).GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gameOver);
                    Assert.StartsWith("Total Score:", menu.GetMenuElement(0).GetTitle());

                    File.Delete("-G2Llog.txt");
                    File.Delete("-G2LPositionalLog.txt");
                    game.RunOneFrame();
                    game.RunOneFrame();
                    Assert.False(File.Exists("-G2Llog.txt"));
                    Assert.Equal(1, posttests);
                }
                finally
                {
                    BravoRaEngine.onSurveyPosttest -= handler;
                    File.Delete("-G2Llog.txt");
                    File.Delete("-G2LPositionalLog.txt");
                }
            }
        }
    }
}
