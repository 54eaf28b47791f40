/*
 * Exercises the engine through its shared static state. LoadShippedLevel rebuilds the graphics
 * device, content, audio, object types, settings, object library, controller and wand, then loads
 * level 0 with its events. Most facts start from that call, so each one clears what an earlier
 * fact left in the statics. Frame steps the library once with a new Collision, and RunWand steps
 * queued terrain strokes until none remain. Facts move objects, set statics or reach private
 * fields by reflection, then check positions, counts, flags and sound state. Facts that change
 * statics the loader does not reset put them back in finally blocks.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using BravoRa.Engine;
using BravoRa.Engine.Controllers;
using BravoRa.Engine.EventControl;
using BravoRa.Engine.EventControl.EventTypes;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Init;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;
using BravoRa.Engine.Utilities;
using BravoRa.Game.GameObjects;
using BravoRa.Game.Globals;
using BravoRa.Stream;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using AudioSystem = BravoRa.Engine.Audio.Audio;

// The code keeps its state in statics (settings, object library, HUD, MajikWand), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BravoRa.Tests
{
    // Object model, level load and play (J6, J7, J11, J12, J13, J14).
    public class GameTests
    {
        // The engine's set-up for a level, then BravoRaEngine.Load_Level of the shipped level 0.
        internal static ObjectLibrary LoadShippedLevel()
        {
            // The device manager is created before the service container, because the container
            // hands it to the ContentManager as the IGraphicsDeviceService it needs for loading
            // textures and fonts.
            Statics_Stream.RenderSettings.graphics = new Nuclex.GraphicsDeviceManager(800, 600);
            GameServiceContainer services = new GameServiceContainer();
            services.AddService(typeof(IGraphicsDeviceService), Statics_Stream.RenderSettings.graphics);
            ContentManager content = new ContentManager(services);
            Statics_Engine.SystemSettings.content = content;
            // Constructed only for what it does with the content manager; the instance is not
            // kept.
            new ShaderParameters(content);
            Statics_Stream.Fonts.Arial = content.Load<SpriteFont>("Content/_fonts/Arial");
            Statics_Stream.RenderSettings.cameraList = new List<Camera>();
            Statics_Stream.RenderSettings.clientWidth = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH = 800; // the renderer's window at start
            Statics_Stream.RenderSettings.clientHeight = Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT = 600;
            Renderer.ResetViewports(1);
            AudioSystem.Initialize();
            // Both type libraries are set before Load_Level, which creates each object of the file
            // from its type name.
            XML.gameObjectTypes = new List<GameObjectTypes> { new GameObjectTypes(), new UserDefinedTypes() };
            // The two indexes must be loaded before levelInfo[0] and eventsInfo[0] are read below.
            BravoRaEngine.Load_LevelIndex();
            BravoRaEngine.Load_EventIndex();
            Statics_Engine.levelIndex = 0;
            Statics_Engine.SystemSettings.dt = 1 / 60f;
            // Challenge and coin counters start at zero, so later asserts such as coinsCollected
            // == 1 count only this fact's pickups.
            Statics_Game.GameSettings.currentChallengeNumber = 0;
            Statics_Game.GameSettings.coinsCollected = 0;
            // A fresh library, which Load_Level fills and this method returns.
            BravoRaEngine.objectLibrary = new ObjectLibrary();
            BravoRaEngine.gameControllers = new List<BravoRa.Game.Controllers.GameController> { new BravoRa.Game.Controllers.GameController(0) }; // keyboard and mouse, as at start
            BravoRaEngine.majikWand = new MajikWand(); // no stroke of another test left to run or undo
            BravoRaEngine.HUD = null;
            // Removing before adding keeps exactly one subscription of this static handler,
            // although every fact calls this method again.
            BravoRaEngine.onLevelChange -= LevelChanged;
            BravoRaEngine.onLevelChange += LevelChanged;
            BravoRaEngine.Load_Level(Statics_Engine.levelInfo[0].filepath, Statics_Engine.eventsInfo[0].filepath);
            return BravoRaEngine.objectLibrary;
        }

        /// <summary>
        /// Does nothing; it only gives onLevelChange a subscriber.
        /// </summary>
        static void LevelChanged(EventArgs args) { }

        // One frame of play as the engine runs it in GAME_MODE.
        static void Frame(ObjectLibrary lib)
        {
            // The library is passed by ref, and a new Collision is made each frame, so none of its
            // instance state carries from one frame to the next.
            lib.Update(ref lib, new Collision());
        }

        /// <summary>
        /// The first object of type T in list order; First throws if the level holds none.
        /// </summary>
        static T One<T>(ObjectLibrary lib) => lib.gameObjectList.OfType<T>().First();

        static float GroundUnder(ObjectLibrary lib, Vector3 position)
        {
            int scale = Statics_Engine.TerrainSettings.terrainScaleFactor;
            // Terrain heights are read in vertex-map coordinates, so world X and Z are divided by
            // the scale factor; if the factor were 8, world (512, 512) would read map point (64,
            // 64).
            return lib.terrain.GetTerrainHeight(position.X / scale, position.Z / scale);
        }

        [Fact]
        public void ShippedLevelLoadsEachObjectOfTheFileOnTheTerrainWithItsEventsAndHud()
        {
            ObjectLibrary lib = LoadShippedLevel();

            Assert.Equal(Enums_Engine.EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);
            Assert.NotNull(lib.terrain);
            Human human = Assert.IsType<Human>(Assert.Single(lib.humans));
            AI bot = Assert.IsType<AI>(Assert.Single(lib.bots));
            Assert.Equal(3, lib.gameObjectList.OfType<Coins>().Count());
            Assert.Equal(3, lib.gameObjectList.OfType<TriggerPlane>().Count());
            Assert.Single(lib.gameObjectList.OfType<WaterPlane>());
            Assert.Single(lib.gameObjectList.OfType<Bomb>());
            Assert.Single(lib.gameObjectList.OfType<SkySphere>());
            // The nine are the three coins, three trigger planes, water, bomb and sky sphere
            // counted above, so the human and the bot are not in this list.
            Assert.Equal(9, lib.gameObjectList.Count);

            // Each object stands where the file puts it, on the terrain.
            Assert.Equal(new Vector3(512, GroundUnder(lib, human.mass.currentPosition), 512), human.mass.currentPosition);
            // X and Z come from the file; Y is whatever the terrain height is at that spot.
            Assert.Equal(new Vector3(850, GroundUnder(lib, bot.mass.currentPosition), 150), bot.mass.currentPosition);
            // ElementAt(1) is the second coin in file order; the terrain there is at height 0.
            Assert.Equal(new Vector3(150, 0, 870), lib.gameObjectList.OfType<Coins>().ElementAt(1).mass.currentPosition);
            // The sky sphere is left out because it is not placed on the terrain.
            foreach (GameObject gameObject in lib.gameObjectList.Where(o => !(o is SkySphere)))
            {
                Assert.Equal(GroundUnder(lib, gameObject.mass.currentPosition), gameObject.mass.currentPosition.Y);
            }

            // Two events come from event file 0.
            Assert.Equal(2, GameEventHandler.GameEvents.Count);
            Assert.Equal("dialogueBox", BravoRaEngine.HUD.imageDisplays[0].name);
            Assert.Equal(new[] { "speakerText", "dialogueText" }, BravoRaEngine.HUD.textDisplays.Select(t => t.name));

            // The player's own HUD: the health bar and the mode icons have a size in its viewport.
            var healthBar = human.HUD.imageDisplays[(int)typeof(Human).GetField("healthIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(human)];
            Assert.True(healthBar.width > 0 && healthBar.height > 0);
            Assert.All(human.HUD.imageSpinners[0].images, icon => Assert.True(icon.width > 0 && icon.height > 0));

            // An object keeps a scale below one; a class in a namespace of a loaded assembly is created by its name.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<GameObject name=\"pebble\" model=\"Content/_models/coin\" texture=\"a\" bumpTexture=\"b\" maxScale=\"0.5\" mass=\"1\" isCollectable=\"false\" isKey=\"false\" />");
            // The Vector4 gives the load position (100, 0, 100) with a zero last component.
            GameObject pebble = new GameObject(new Load(doc.DocumentElement, new Vector4(100, 0, 100, 0)));
            Assert.True(pebble.Load(lib));
            // The scale is 0.5 on all three axes, taken from maxScale without being raised to one.
            Assert.Equal(new Vector3(0.5f), pebble.mass.scale);
            // Pebbles.dll references the engine assembly so Pebble can derive from GameObject; the
            // result is not checked, so a failed build shows up at LoadAssembly or
            // CreateGameObject.
            CompilerParameters objects = new CompilerParameters(new[] { typeof(GameObject).Assembly.Location }, "Pebbles.dll");
            new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(objects, "namespace Pebbles { public class Pebble : BravoRa.Engine.GameObjects.GameObject { } }");
            XML.LoadAssembly("Pebbles.dll");
            // The bare name "Pebble" is enough, although the class sits in the Pebbles namespace.
            Assert.Equal("Pebble", XML.CreateGameObject("Pebble").GetType().Name);
        }

        // J8: arrows are named by number in the level, after its other objects; a FogOfWar event
        // shows the ones it names, or each one named in its range.
        [Fact]
        public void FogOfWarShowsTheArrowsNamedInTheLevel()
        {
            ObjectLibrary lib = LoadShippedLevel();
            XmlDocument level = new XmlDocument();
            level.Load(Statics_Engine.levelInfo[0].filepath);
            // Arrows 1, 2 and 3 are placed at x = 100, 200 and 300; each += re-parses the whole
            // inner XML of the level.
            for (int name = 1; name <= 3; name++)
                level.DocumentElement.InnerXml += "<GameObject type=\"Portal\" name=\"" + name + "\" x=\"" + name * 100 + "\" z=\"300\" y=\"0\" model=\"Content/_models/arrow\" texture=\"a\" bumpTexture=\"b\" maxScale=\"1\" mass=\"1\" isCollectable=\"false\" isKey=\"false\" />";
            string file = Path.Combine(Path.GetTempPath(), "arrows-level.xml");
            // The edited level is saved to a temporary file and loaded into the already loaded
            // library.
            level.Save(file);
            lib.LoadLevel(file);

            XmlDocument events = new XmlDocument();
            // With isRange false only the two named arrows, 1 and 3, are shown; arrow 2 stays
            // hidden.
            events.LoadXml("<GameEvent typeID=\"FogOfWarEvent\" objectID=\"1\" objectID2=\"3\" isRange=\"false\"/>");
            new FogOfWarEvent(events.DocumentElement).FireEvent();
            // The query is lazy, so it reads toDraw again at the second assert, after the range
            // event.
            IEnumerable<GameObject> arrows = lib.gameObjectList.Where(o => o.model == "Content/_models/arrow");
            Assert.Equal(new[] { true, false, true }, arrows.Select(o => o.toDraw));

            events.LoadXml("<GameEvent typeID=\"FogOfWarEvent\" objectID=\"1\" objectID2=\"3\" isRange=\"true\"/>");
            new FogOfWarEvent(events.DocumentElement).FireEvent();
            Assert.Equal(new[] { true, true, true }, arrows.Select(o => o.toDraw));
        }

        [Fact]
        public void LevelLoadFailsOnAMissingFileOrAttribute()
        {
            ObjectLibrary lib = LoadShippedLevel();
            // ThrowsAny also accepts subtypes such as FileNotFoundException or
            // DirectoryNotFoundException.
            Assert.ThrowsAny<IOException>(() => lib.LoadLevel("_xml/LevelEdit/NoSuchLevel.xml"));

            string broken = Path.Combine(Path.GetTempPath(), "broken-level.xml");
            // Drops the bomb's y attribute; the search text must match the shipped file exactly,
            // or nothing is replaced and the next assert fails.
            File.WriteAllText(broken, File.ReadAllText(Statics_Engine.levelInfo[0].filepath).Replace("type=\"Bomb\" name=\"bomb\" x=\"512\" z=\"200\" y=\"0\"", "type=\"Bomb\" name=\"bomb\" x=\"512\" z=\"200\""));
            Assert.Throws<NullReferenceException>(() => lib.LoadLevel(broken));
        }

        [Fact]
        public void GravityPullsThePlayerDownToTheTerrainWhichCarriesIt()
        {
            ObjectLibrary lib = LoadShippedLevel();
            Player human = lib.humans[0];
            human.mass.currentPosition.Y = 300;

            // At dt = 1/60, ten frames only partly drop the player from 300, so its Y is somewhere
            // between 1 and 299.
            for (int i = 0; i < 10; i++) Frame(lib);
            float falling = human.mass.currentPosition.Y;
            Assert.InRange(falling, 1, 299);
            // 120 more frames, two seconds of game time, land it exactly on the flat ground at
            // height 0.
            for (int i = 0; i < 120; i++) Frame(lib);
            Assert.Equal(0, human.mass.currentPosition.Y);

            // Raising the ground under the player lifts it onto the new surface.
            lib.terrain.ModifyTerrain(6, new Vector3(32, 0, 32), 2, Enums_Engine.TerrainModType.EQUALTO);
            Frame(lib);
            Assert.True(human.mass.currentPosition.Y > 20);
            // Compared to three decimal places.
            Assert.Equal(GroundUnder(lib, human.mass.currentPosition), human.mass.currentPosition.Y, 3);
        }

        [Fact]
        public void TouchingObjectsCountsACoinOnceRespawnsAtABombSetsSpawnInWaterAndAdvancesAtATriggerPlane()
        {
            ObjectLibrary lib = LoadShippedLevel();
            Player human = lib.humans[0];

            Coins coin = One<Coins>(lib);
            human.mass.currentPosition = coin.mass.currentPosition;
            // Two frames overlap the coin, yet it counts only once and leaves the list.
            Frame(lib);
            Frame(lib);
            Assert.Equal(1, Statics_Game.GameSettings.coinsCollected);
            Assert.DoesNotContain(coin, lib.gameObjectList);

            human.SetSpawnPoint(new Vector3(400, 0, 400));
            human.mass.currentPosition = One<Bomb>(lib).mass.currentPosition;
            Frame(lib);
            // The bomb puts the player back on the spawn point exactly, Y included.
            Assert.Equal(new Vector3(400, 0, 400), human.mass.currentPosition);

            Statics_Game.GameSettings.currentChallengeNumber = 1;
            human.mass.currentPosition = One<WaterPlane>(lib).mass.currentPosition;
            Frame(lib);
            // Entering the water during challenge 1 moves the spawn point to (1000,
            // spawnPosYStorage, 6500).
            Assert.Equal(new Vector3(1000, Statics_Engine.PlayerSettings.spawnPosYStorage, 6500), human.spawnPosition);

            Statics_Game.GameSettings.isProblemFinished = true;
            TriggerPlane trigger = One<TriggerPlane>(lib);
            human.mass.currentPosition = trigger.mass.currentPosition;
            Frame(lib);
            Frame(lib);
            // With the problem finished, the trigger plane moves challenge 1 to 2, clears the flag
            // and removes itself.
            Assert.Equal(2, Statics_Game.GameSettings.currentChallengeNumber);
            Assert.False(Statics_Game.GameSettings.isProblemFinished);
            Assert.DoesNotContain(trigger, lib.gameObjectList);

            // A pad player hit on the left rumbles the left motor for 50 ms.
            BravoRaEngine.gameControllers[0] = new BravoRa.Game.Controllers.GameController(0, PlayerIndex.One);
            FieldInfo leftRumble = typeof(Human).GetField("leftRumbleAmount", BindingFlags.NonPublic | BindingFlags.Instance);
            human.hitWhere.Add(Enums_Engine.HitWhere.LEFT);
            Frame(lib);
            Assert.Equal(0.5f, leftRumble.GetValue(human));
            // 60 ms is past the 50 ms rumble, so the next frame sets the motor back to 0.
            Thread.Sleep(60);
            Frame(lib);
            Assert.Equal(0f, leftRumble.GetValue(human));

            // A bullet that hits the player is removed and the player's pass goes on: the coin it
            // stands on counts in the same frame, though the bot beside it was met first.
            coin = One<Coins>(lib);
            Bullet bullet = new Bullet(null);
            foreach (Mass mass in new[] { human.mass, lib.bots[0].mass, bullet.mass })
            {
                // Both the position and the bounding sphere are moved, so the three masses overlap
                // the coin as collision sees them.
                mass.SetPosition(coin.mass.currentPosition, Vector3.Zero);
                mass.boundingVolume.UpdateSphere(coin.mass.currentPosition);
            }
            // In this order the human meets the bot before the coin; the coin still counts, taking
            // the total from 1 to 2.
            new Collision().UpdateCollision(ref lib, new List<Mass> { human.mass, lib.bots[0].mass, bullet.mass, coin.mass });
            Assert.Equal(2, Statics_Game.GameSettings.coinsCollected);
            Assert.True(bullet.mass.deadObject);

            // A mass without a game object takes no part, not even in the terrain check.
            new Collision().UpdateCollision(ref lib, new List<Mass> { new Mass(), human.mass });

            // Two bullets of equal mass meeting head on leave with their velocities swapped.
            Bullet left = new Bullet(null), right = new Bullet(null);
            left.mass.SetPosition(new Vector3(500, 300, 500), Vector3.Zero);
            right.mass.SetPosition(new Vector3(501, 300, 500), Vector3.Zero);
            left.mass.velocity = new Vector3(10, 0, 0);
            right.mass.velocity = new Vector3(-10, 0, 0);
            foreach (Mass mass in new[] { left.mass, right.mass })
            {
                // With radius-2 spheres whose centres are 1 unit apart, the bullets overlap.
                mass.movementType = Enums_Engine.MovementType.HOVER;
                mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, 2));
            }
            new Collision().UpdateCollision(ref lib, new List<Mass> { left.mass, right.mass });
            // Update applies the velocities set by the collision pass, giving -10 and +10 on X.
            left.mass.Update();
            right.mass.Update();
            Assert.Equal(-10, left.mass.velocity.X, 3);
            Assert.Equal(10, right.mass.velocity.X, 3);
        }

        [Fact]
        public void RulesRespawnAfterTheDelayAndTheKillLimitEndsADeathmatch()
        {
            ObjectLibrary lib = LoadShippedLevel();
            Player human = lib.humans[0];
            Statics_Game.GameSettings.gameType = Enums_Game.GameType.DEATHMATCH;
            // Deathmatch with a kill limit of 4 and a 100 ms respawn delay; gameType and
            // RESPAWN_DELAY are restored in finally.
            Statics_Game.GameSettings.maxNumberOfKills = 4;
            Statics_Game.GameSettings.RESPAWN_DELAY = 100;
            try
            {
                GameLogicController rules = new GameLogicController();
                human.spawnPosition = new Vector3(300, 50, 300);
                human.health = 0;
                human.killedBy = 4;
                rules.Update(ref lib);
                // With health 0, the first rules pass leaves the player dead until the delay has
                // run.
                Assert.False(human.IsAlive());

                // 150 ms exceeds the 100 ms delay.
                Thread.Sleep(150);
                rules.Update(ref lib);
                Assert.True(human.IsAlive());
                // It respawns at the spawn X and Z, but on the ground rather than at the spawn Y
                // of 50.
                Assert.Equal(new Vector3(300, GroundUnder(lib, human.spawnPosition), 300), human.mass.currentPosition);
                Assert.Equal(Enums_Engine.EngineState.GAME_MODE, Statics_Engine.SystemSettings.gameState);

                lib.bots[0].kills = 4;
                // A bot at 4 kills reaches maxNumberOfKills and ends the game.
                rules.Update(ref lib);
                Assert.Equal(Enums_Engine.EngineState.GAME_OVER, Statics_Engine.SystemSettings.gameState);
            }
            finally
            {
                Statics_Game.GameSettings.gameType = Enums_Game.GameType.NONE_SELECTED;
                Statics_Game.GameSettings.RESPAWN_DELAY = 5000;
            }
        }

        // Idle draws a destination; GOTO walks there and, within 5 units, turns idle again.
        [Fact]
        public void BotWalksToItsDestinationAndItsVisionDrawsThroughTheRenderer()
        {
            // Set before loading so the bot is built with it; restored to 8 in finally.
            Statics_Game.AISettings.AI_INTELLIGENCE = 20;
            try
            {
                ObjectLibrary lib = LoadShippedLevel();
                AI bot = (AI)lib.bots[0];
                FieldInfo state = typeof(AI).GetField("aiState", BindingFlags.NonPublic | BindingFlags.Instance);
                Frame(lib);
                // The first frame moves the bot from idle into GOTO.
                Assert.Equal(Enums_Engine.AIState.GOTO, state.GetValue(bot));
                Vector3 destination = (Vector3)typeof(AI).GetField("randomDestination", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bot);
                // At most 1200 frames, stopping early once the state leaves GOTO.
                for (int i = 0; i < 1200 && Enums_Engine.AIState.GOTO.Equals(state.GetValue(bot)); i++) Frame(lib);

                Assert.Equal(Enums_Engine.AIState.IDLE, state.GetValue(bot));
                // Only X and Z are checked; Y follows the terrain.
                Assert.InRange(bot.mass.currentPosition.X - destination.X, -5, 5);
                Assert.InRange(bot.mass.currentPosition.Z - destination.Z, -5, 5);

                // The vision pass tiled the terrain around the bot for its view.
                Statics_Game.AISettings.aiSwitches.enableAIVisionSearch = true;
                Frame(lib);
                // The first vision instance has a non-zero depth once the vision pass has run.
                Assert.NotEqual(Vector4.Zero, lib.terrain.drawAIVision.instanceDataFBTD[0].Depth);

                // Attacking a target within its attack radius, it attacks with one of its modes.
                Statics_Game.AISettings.aiSwitches.enableAIVisionSearch = false;
                // The target is 50 units along X with Y = 0, and ATTACK is forced by reflection.
                typeof(AI).GetField("playerToAttack", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bot, new Vector3(bot.mass.currentPosition.X + 50, 0, bot.mass.currentPosition.Z));
                state.SetValue(bot, Enums_Engine.AIState.ATTACK);
                // Up to ten frames, stopping once the first attack is counted.
                for (int i = 0; i < 10 && bot.attackAmount == 0; i++) Frame(lib);
                Assert.Equal(1, bot.attackAmount);
                Assert.NotEqual(Enums_Engine.AttackType.NONE, bot.lastModeSelected);
            }
            finally
            {
                Statics_Game.AISettings.AI_INTELLIGENCE = 8;
                Statics_Game.AISettings.aiSwitches.enableAIVisionSearch = false;
            }
        }

        [Fact]
        public void WandStrokeRaisesTheHeightsAlongItsPathAndUndoRestoresThem()
        {
            ObjectLibrary lib = LoadShippedLevel();
            Terrain terrain = lib.terrain;
            // Height 6 on the brush scale maps to this world height; for example, with
            // terrainScaleMaxY = 255, 6 / 25.5 * 255 = 60.
            float raised = 6 / 25.5f * terrain.terrainScaleMaxY;

            // Stroke from (10, 20) to (40, 20) with radius 2; the loop checks every second vertex
            // from 14 to 40.
            MajikWand.TerrainMod(new TerrainModRequest(0, 6, new Vector3(10, 0, 20), new Vector3(40, 0, 20), 2, Enums_Engine.TerrainModType.EQUALTO));
            RunWand(lib);
            for (int x = 14; x <= 40; x += 2)
            {
                Assert.Equal(raised, terrain.GetTerrainHeight(x, 20), 3);
            }
            // A point 10 units off the path stays unraised.
            Assert.Equal(0, terrain.GetTerrainHeight(25, 30));

            // A stroke that ends where it starts (a click) raises that spot; halfway to the next,
            // unraised, point the ground is half as high.
            MajikWand.TerrainMod(new TerrainModRequest(0, 6, new Vector3(60, 0, 60), new Vector3(60, 0, 60), 1, Enums_Engine.TerrainModType.EQUALTO));
            RunWand(lib);
            Assert.Equal(raised, terrain.GetTerrainHeight(60, 60), 3);
            Assert.Equal(raised / 2, terrain.GetTerrainHeight(61.5f, 60), 3);
            Assert.Equal(0, terrain.GetTerrainHeight(0, 0));

            // Each undo takes back one stroke, the last first.
            MajikWand.ReverseTerrainMod(0);
            RunWand(lib);
            Assert.Equal(0, terrain.GetTerrainHeight(60, 60));
            // A point on the first stroke is still raised after the click is undone.
            Assert.Equal(raised, terrain.GetTerrainHeight(20, 20), 3);
            MajikWand.ReverseTerrainMod(0);
            RunWand(lib);
            for (int x = 14; x <= 40; x += 2)
            {
                Assert.Equal(0, terrain.GetTerrainHeight(x, 20));
            }

            // A brush at the map's far corner stays on the map.
            int last = Statics_Engine.TerrainSettings.vertexMapSize - 1;
            terrain.ModifyTerrain(6, new Vector3(last, 0, last), 0, Enums_Engine.TerrainModType.EQUALTO);
            Assert.Equal(raised, terrain.GetTerrainHeight(last, last), 3);
        }

        // Steps the queued strokes, as the engine does each frame, until none is left.
        internal static void RunWand(ObjectLibrary lib)
        {
            // One update, then up to 200 more spaced 2 ms apart, because strokes finish over
            // several updates; a stroke left unfinished makes the final assert fail.
            BravoRaEngine.majikWand.Update(lib);
            for (int i = 0; i < 200 && MajikWand.activeRequestCount > 0; i++)
            {
                Thread.Sleep(2);
                BravoRaEngine.majikWand.Update(lib);
            }
            Assert.Equal(0, MajikWand.activeRequestCount);
        }

        [Fact]
        public void LevelSongFollowsTheMusicSetting()
        {
            // A fresh audio engine, so the private cues list holds only this fact's song.
            AudioSystem.Initialize();
            List<Cue> cues = (List<Cue>)typeof(AudioSystem).GetField("cues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                // Started with music off, the song is kept unplayed; turning music on starts it.
                Statics_Engine.SystemSettings.music = false;
                AudioSystem.PlayLevelSong("Theme4");
                AudioSystem.Update();
                Cue song = Assert.Single(cues);
                Assert.False(song.IsPlaying);
                Statics_Engine.SystemSettings.music = true;
                AudioSystem.Update();
                Assert.True(song.IsPlaying);

                Statics_Engine.SystemSettings.music = false;
                AudioSystem.Update();
                // Turning music off pauses the cue rather than stopping it, so turning it on
                // resumes it.
                Assert.True(song.IsPaused);
                Statics_Engine.SystemSettings.music = true;
                AudioSystem.Update();
                Assert.False(song.IsPaused);

                // A new audio engine, as at the next start, stops the old song.
                AudioSystem.Initialize();
                Assert.False(song.IsPlaying);
            }
            finally
            {
                // Music is left on, as loading the shipped preferences expects.
                Statics_Engine.SystemSettings.music = true;
            }
        }
    }
}
