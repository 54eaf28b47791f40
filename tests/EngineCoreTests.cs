using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BravoRa.Engine;
using BravoRa.Engine.EventControl;
using BravoRa.Engine.EventControl.EventTypes;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Utilities;
using BravoRa.Game;
using BravoRa.Game.Globals;
using BravoRa.Stream;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using EngineState = BravoRa.Engine.Globals.Enums_Engine.EngineState;
using XKeys = Microsoft.Xna.Framework.Input.Keys;

namespace BravoRa.Tests
{
    // Engine core: adapter check, menu flow by keyboard, scripted events (J4, J5, J8).
    public class EngineCoreTests
    {
        // The game view in a form, as the shell hosts it: showing the form runs Initialize.
        // Frames are run by hand, keys go through the Keyboard stand-in.
        internal static BravoRaGame StartGame(Form form, ShaderProfile profile = ShaderProfile.PS_3_0)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            GraphicsAdapter.StandInMaxPixelShaderProfile = profile;
            Keyboard.Reset();
            Statics_Engine.SystemSettings.TOTAL_PLAYERS = 0;
            Statics_Stream.RenderSettings.cameraList = new List<Camera>(); // a camera per player, as at start
            Statics_Engine.levelIndex = 0;
            Statics_Engine.SystemSettings.enableCompilerConsole = false;
            BravoRaEngine.launchPreTest = BravoRaEngine.launchPostTest = false;
            BravoRaEngine.onLevelChange += e => { };
            BravoRaGame game = new BravoRaGame();
            form.Controls.Add(game);
            form.Show();
            Statics_Engine.SystemSettings.WINDOW_IN_FOCUS = true;
            return game;
        }

        // A key acts at most once per its control's interval, so each press waits it out.
        internal static void Press(BravoRaGame game, XKeys key)
        {
            Thread.Sleep(250);
            Keyboard.SetKey(key, true);
            game.RunOneFrame();
            Keyboard.SetKey(key, false);
        }

        // Presses the key until the engine is in the state, with a limit.
        internal static void PressUntil(BravoRaGame game, XKeys key, EngineState state)
        {
            for (int i = 0; i < 20 && Statics_Engine.SystemSettings.gameState != state; i++)
            {
                Press(game, key);
            }
            Assert.Equal(state, Statics_Engine.SystemSettings.gameState);
        }

        // Enter from the credit screen through the loading screen into the loaded level.
        internal static void WalkToGame(BravoRaGame game)
        {
            PressUntil(game, XKeys.Enter, EngineState.GAME_MODE);
        }

        // J4: a PS 3.0 adapter gives the credit screen, which raises the pre-test survey once;
        // without PS 3.0 the Sorry screen shows and Enter there exits.
        [Fact]
        public void AdapterCheck_PicksCreditScreenOrSorryScreen()
        {
            int pretests = 0;
            BravoRaEngine.OnSurveyPretest handler = (s, e) => pretests++;
            BravoRaEngine.onSurveyPretest += handler;
            using (Form form = new Form())
            {
                BravoRaGame game = StartGame(form);
                Assert.Equal(EngineState.CREDIT_SCREEN, Statics_Engine.SystemSettings.gameState);
                Assert.Equal(100, BravoRaEngine.objectLibrary.humans[0].health); // the keyboard player starts at full health
                game.RunOneFrame();
                game.RunOneFrame();
                Assert.Equal(1, pretests);
                Assert.False(BravoRaEngine.launchPreTest);
            }
            BravoRaEngine.onSurveyPretest -= handler;

            using (Form form = new Form())
            {
                BravoRaGame game = StartGame(form, ShaderProfile.PS_2_0);
                bool exited = false;
                game.Exiting += (s, e) => exited = true;
                Assert.Equal(EngineState.NOT_SUPPORTED, Statics_Engine.SystemSettings.gameState);
                Press(game, XKeys.Enter);
                game.RunOneFrame();
                Assert.Equal(EngineState.EXIT, Statics_Engine.SystemSettings.gameState);
                Assert.True(exited);
                Assert.True(ToolsTests.WaitFor(() => form.IsDisposed)); // the game's Exit closes its form
            }
        }

        // J5: Enter walks credit, title, the five pages, the instruction and loading screens;
        // the loading screen asks for the level, which loads and runs; F12 toggles the FPS counter.
        [Fact]
        public void MenuKeys_WalkToTheLoadedLevel()
        {
            using (Form form = new Form())
            {
                BravoRaGame game = StartGame(form);
                EngineState[] walk = { EngineState.TITLE_SCREEN, EngineState.INSTRUCT_1, EngineState.INSTRUCT_2, EngineState.INSTRUCT_3,
                    EngineState.INSTRUCT_4, EngineState.INSTRUCT_5, EngineState.INSTRUCTION_SCREEN, EngineState.LOAD_LEVEL };
                foreach (EngineState next in walk)
                {
                    PressUntil(game, XKeys.Enter, next);
                }
                Assert.True(Statics_Engine.GameSettings.LoadLevel);

                game.RunOneFrame();
                Assert.Equal(EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);
                Assert.False(Statics_Engine.GameSettings.LoadLevel);
                Assert.NotNull(BravoRaEngine.objectLibrary.terrain);

                bool fps = Statics_Engine.SystemSettings.enableFPSDisplay;
                Press(game, XKeys.F12);
                Assert.Equal(!fps, Statics_Engine.SystemSettings.enableFPSDisplay);
            }
        }

        // J7: in the running level W walks the player along its facing and D to its right.
        [Fact]
        public void WalkKeys_MoveThePlayerRelativeToItsFacing()
        {
            using (Form form = new Form())
            {
                BravoRaGame game = StartGame(form);
                WalkToGame(game);
                Player human = BravoRaEngine.objectLibrary.humans[0];
                human.mass.Rotate(0, 1);
                Vector2 forward = new Vector2(human.mass.normalVector.X, human.mass.normalVector.Z);
                foreach (var walk in new[] { Tuple.Create(XKeys.W, forward), Tuple.Create(XKeys.D, new Vector2(-forward.Y, forward.X)) })
                {
                    Vector3 start = human.mass.currentPosition;
                    Press(game, walk.Item1);
                    Vector2 step = new Vector2(human.mass.currentPosition.X - start.X, human.mass.currentPosition.Z - start.Z);
                    Assert.InRange(Vector2.Dot(step, walk.Item2) / step.Length() / walk.Item2.Length(), 0.99f, 1.01f);
                }
            }
        }

        static string WriteEvents(string events)
        {
            string file = Path.Combine(Path.GetTempPath(), "EngineCoreTests-events.xml");
            File.WriteAllText(file, "<EventsSettings>" + events + "</EventsSettings>");
            return file;
        }

        static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        // J8: a LevelChange of the events file fires at its coin count and moves on to the next
        // level's instruction screen; the last one (nextLevel -1) ends the game.
        [Fact]
        public void LevelChangeEvents_MoveToNextLevelThenFinalize()
        {
            Statics_Engine.SystemSettings.content = new Microsoft.Xna.Framework.Content.ContentManager(null);
            BravoRaEngine.objectLibrary = new ObjectLibrary();
            GameEventHandler.LoadEventsXml(WriteEvents(
                "<GameEvent typeID=\"LevelChangeEvent\" triggerCoins=\"2\" nextLevel=\"1\"/>" +
                "<GameEvent typeID=\"LevelChangeEvent\" triggerCoins=\"3\" nextLevel=\"-1\"/>"));
            Statics_Engine.levelIndex = 0;
            Statics_Engine.SystemSettings.gameState = EngineState.GAME_MODE;

            Statics_Game.GameSettings.coinsCollected = 1;
            GameEventHandler.UpdateEvents();
            Assert.Equal(EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);
            Assert.Equal(2, GameEventHandler.GameEvents.Count);

            Statics_Game.GameSettings.coinsCollected = 2;
            GameEventHandler.UpdateEvents();
            Assert.Equal(1, Statics_Engine.levelIndex);
            Assert.Equal(EngineState.INSTRUCTION_SCREEN, Statics_Engine.SystemSettings.gameState);
            Assert.False(Statics_Engine.GameSettings.LoadLevel);
            Assert.Single(GameEventHandler.GameEvents);

            Statics_Game.GameSettings.coinsCollected = 3;
            GameEventHandler.UpdateEvents();
            Assert.Equal(EngineState.FINALIZE_G2LSTUFF, Statics_Engine.SystemSettings.gameState);
            Assert.Equal(0, Statics_Engine.levelIndex);
            Assert.Empty(GameEventHandler.GameEvents);
        }

        // J8: at their coin counts the events act in the running level: the dialogue shows in the
        // HUD, the terrain stroke is queued with the MajikWand, the bot spawns at its place, and
        // the HUD event hides the dialogue text.
        [Fact]
        public void Events_ActOnHudTerrainAndBots()
        {
            using (Form form = new Form())
            {
                BravoRaGame game = StartGame(form);
                WalkToGame(game);
                GameEventHandler.LoadEventsXml(WriteEvents(
                    "<GameEvent typeID=\"DialogueEvent\" triggerCoins=\"1\" speaker=\"Guide\" text=\"Hello\" time=\"60000\"/>" +
                    "<GameEvent typeID=\"TerrainEvent\" triggerCoins=\"1\" startX=\"10\" startZ=\"10\" endX=\"20\" endZ=\"10\" value=\"5\" radius=\"1\" type=\"ADDITIVE\"/>" +
                    "<GameEvent typeID=\"AIEvent\" triggerCoins=\"1\" trigger_ID=\"0\" botIndex=\"0\" x=\"300\" z=\"320\"/>" +
                    "<GameEvent typeID=\"HUDEvent\" triggerCoins=\"2\" nameID=\"dialogueText\" visible=\"false\"/>"));
                game.RunOneFrame();
                int strokes = MajikWand.activeRequestCount;
                Statics_Game.GameSettings.coinsCollected = 1;
                game.RunOneFrame();
                BravoRa.Engine.UserInterface.TextDisplay text = BravoRaEngine.HUD.textDisplays.Find(t => t.name == "dialogueText");
                Assert.Equal("Hello", text.text);
                Assert.True(text.visible);
                Assert.Equal(strokes + 1, MajikWand.activeRequestCount);
                Assert.Equal(300, BravoRaEngine.objectLibrary.bots[0].spawnPosition.X);
                Assert.Equal(320, BravoRaEngine.objectLibrary.bots[0].spawnPosition.Z);
                Assert.Single(GameEventHandler.GameEvents);

                Statics_Game.GameSettings.coinsCollected = 2;
                game.RunOneFrame();
                Assert.False(text.visible);
                Assert.Empty(GameEventHandler.GameEvents);
            }
        }

        // Triggers: a set sanity or node must match exactly; -1 (coins, sanity) and node 0 match anything.
        [Fact]
        public void EventTriggers_MatchTheirThresholds()
        {
            GameEventHandler.CurrentGameConditions = new GameEvent();
            GameEvent sanity = new GameEvent(Node("<GameEvent typeID=\"x\" triggerSanity=\"11\"/>"));
            GameEvent node = new GameEvent(Node("<GameEvent typeID=\"x\" lastNodeVisited=\"2\" triggerCoins=\"-1\"/>"));
            GameEvent any = new GameEvent(Node("<GameEvent typeID=\"x\"/>"));

            Assert.False(GameEventHandler.isEventTriggered(sanity));
            Assert.False(GameEventHandler.isEventTriggered(node));
            Assert.True(GameEventHandler.isEventTriggered(any));

            GameEventHandler.CurrentGameConditions.triggerSanity = 11;
            GameEventHandler.CurrentGameConditions._lastNodeVisited = 2;
            GameEventHandler.CurrentGameConditions._triggerCoins = 5;
            Assert.True(GameEventHandler.isEventTriggered(sanity));
            Assert.True(GameEventHandler.isEventTriggered(node));
        }

        // Up and Down skip hidden elements at either end of a menu and stay on the nearest one shown;
        // a random image display without images picks an index each time it is asked.
        [Fact]
        public void MenuSelection_SkipsHiddenEndsAndRandomImagesPickWithoutImages()
        {
            Statics_Engine.SystemSettings.content = new Microsoft.Xna.Framework.Content.ContentManager(null);
            GameMenu menu = new GameMenu("Options", 0, 0);
            menu.AddMenuButton(false, "hidden top");
            menu.AddMenuButton("first");
            menu.AddMenuButton("last");
            menu.AddMenuButton(false, "hidden bottom");
            menu.NextMenuElement();
            menu.PreviousMenuElement();
            Assert.Equal("first", menu.GetActiveMenuElement().GetTitle());
            menu.NextMenuElement();
            menu.NextMenuElement();
            Assert.Equal("last", menu.GetActiveMenuElement().GetTitle());

            GameMenuRandomImageDisplay images = new GameMenuRandomImageDisplay("pictures");
            Assert.True(System.Threading.Tasks.Task.Run(() => { images.RandomIndex(); images.RandomIndex(); }).Wait(5000));
            Assert.Null(images.GetCurrentTexture());
        }

        // AI events fire in the order of their trigger_ID, each once.
        [Fact]
        public void AIEvents_FireInTriggerOrder()
        {
            GameEventHandler.CurrentGameConditions = new GameEvent();
            AIEvent second = new AIEvent(Node("<GameEvent typeID=\"AIEvent\" trigger_ID=\"1\" botIndex=\"0\" x=\"1\" z=\"1\"/>"));
            AIEvent first = new AIEvent(Node("<GameEvent typeID=\"AIEvent\" trigger_ID=\"0\" botIndex=\"0\" x=\"1\" z=\"1\"/>"));

            Assert.False(GameEventHandler.isEventTriggered(second));
            Assert.True(GameEventHandler.isEventTriggered(first));
            Assert.False(GameEventHandler.isEventTriggered(first));
            Assert.True(GameEventHandler.isEventTriggered(second));
        }
    }
}
