/*
 * Runs the game inside a Windows Forms control, and defines DEBUG so the Debug.WriteLine calls
 * below are compiled in. The constructor picks the engine state by checking graphics adapters for
 * pixel shader 3.0. Initialize then loads preferences, the level and event indexes and quest info,
 * builds the object library, collision, renderer and audio, and binds the renderer's draw
 * delegates to the object library. Each frame, Update routes input to game or menu controllers by
 * focus and game state, loads a pending level and raises the survey events. Draw renders the world
 * or the menu. Most state is static in the settings classes, so the index loaders must fill
 * levelInfo and eventsInfo before a level load reads both with the same levelIndex.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.XPath;


using System.Drawing;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;





//my includes
using BravoRa.Stream;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Controllers;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;
using BravoRa.Engine.Utilities;
using BravoRa.Engine.Menus;
using BravoRa.Game.Controllers;


namespace BravoRa.Engine
{
    /// <summary>
    /// The base class supplies graphics, Services, Controls and the Update/Draw/UnloadContent
    /// overrides used here, so the engine is placed and laid out like any other Windows Forms
    /// control.
    /// </summary>
    public class BravoRaEngine : Nuclex.GameControl
    {
        /// <summary>
        /// Static, and updated with the object library only on frames where gameState is GAME_MODE
        /// and the compiler console is off.
        /// </summary>
        public static MajikWand majikWand = new MajikWand();

        /// <summary>
        /// Raised at the end of Load_Level, after gameState has become GAME_MODE, so subscribers
        /// see the new level already loaded.
        /// </summary>
        public delegate void OnLevelChange(EventArgs args);
        public static event OnLevelChange onLevelChange;

        /// <summary>
        /// Created on the first Load_Level and reused for later levels; OnResize only forwards
        /// sizes once it exists.
        /// </summary>
        public static UserInterface.HeadsUpDisplay HUD;


        /// <summary>
        /// Created in Initialize, which also starts its respawn stopwatch; it only runs from
        /// UpdateControllers, so match rules pause while the window is out of focus.
        /// </summary>
        GameLogicController gameRules;
        /// <summary>
        /// Initialize creates both lists empty just before ControllerManager.CheckForControllers
        /// runs; UpdateControllers walks gameControllers in GAME_MODE and menuControllers in every
        /// other state.
        /// </summary>
        public static List<GameController> gameControllers;
        public static List<MenuController> menuControllers;
        protected List<GameObjectTypes> gameObjectTypes;
        /// <summary>
        /// Static so the static Load_Level can reach it; it is null until Initialize runs, so
        /// Load_Level depends on Initialize having run first.
        /// </summary>
        public static ObjectLibrary objectLibrary;
        protected Collision collision;
        /// <summary>
        /// Must exist before UpdateRendererSettings runs, which is why Initialize creates it before
        /// its first call there.
        /// </summary>
        protected Renderer renderer;
        protected MenuSystem menuSystem;
        private ShaderParameters shaderParameters;
        /// <summary>
        /// Only Update is gated by enableFPSDisplay; Draw hands it the sprite batch on every frame.
        /// </summary>
        public FPSCounter fps;
        private ScreenSaver screenSaver;


        /// <summary>
        /// Set by other code; Update raises onSurveyPretest and clears the flag only once a handler
        /// is attached, so without one the request waits and is retried each frame.
        /// </summary>
        public static bool launchPreTest;
        public delegate void OnSurveyPretest(Object sender, EventArgs args);
        public static event OnSurveyPretest onSurveyPretest;

        /// <summary>
        /// While set, Update writes both log files every frame, and only clears the flag once an
        /// onSurveyPosttest handler has been called.
        /// </summary>
        public static bool launchPostTest;
        public delegate void OnSurveyPosttest(Object sender, EventArgs args);
        public static event OnSurveyPosttest onSurveyPosttest;

        public BravoRaEngine()
            : base()
        {


            // With a fixed time step, Update is called at a steady target rate, and dt in Update
            // is read from that step.
            IsFixedTimeStep = true;
            // Published through a static so renderer and game code can reach the graphics manager
            // without a reference to this control.
            Statics_Stream.RenderSettings.graphics = graphics;
            // Built on this control's service provider; Initialize loads fonts through it, and
            // UnloadContent unloads and disposes it.
            Statics_Engine.SystemSettings.content = new ContentManager(Services);


            // Frame presentation is not tied to the monitor refresh; with the fixed time step,
            // Update still runs at its target rate.
            Statics_Stream.RenderSettings.graphics.SynchronizeWithVerticalRetrace = false;





            // The first adapter with Shader Model 3.0 picks CREDIT_SCREEN and ends the search, so
            // NOT_SUPPORTED stays only when no adapter has it.
            for (int i = 0; i < GraphicsAdapter.Adapters.Count; ++i)
            {
                // Check if this adapter supports 3.0 Profiles
                GraphicsDeviceCapabilities capabilities = GraphicsAdapter.Adapters[i].GetCapabilities(DeviceType.Hardware);

                // Profiles compare by their enum order, so any maximum pixel profile below PS_3_0
                // counts as unsupported.
                if (capabilities.MaxPixelShaderProfile < ShaderProfile.PS_3_0)
                {
                    Debug.WriteLine("This adapter does not support Shader Model 3.0.");
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.NOT_SUPPORTED;
                }
                else
                {
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.CREDIT_SCREEN;
                    break;
                }
            }



            // Fills the parent container, so the reported size and OnResize follow the host
            // window.
            Dock = System.Windows.Forms.DockStyle.Fill;
            Focus();
            // Left click sets the focus flag and right click clears it, which turns controller and
            // menu input on or off.
            this.MouseDown += new MouseEventHandler(OnMouseDown);

            //File drag - n - drop
            this.AllowDrop = true;
            // DragEnter only offers a Copy effect for bitmap data, so other drops are refused
            // before DragDrop runs.
            this.DragEnter += new DragEventHandler(terrain_DragEnter);
            this.DragDrop += new DragEventHandler(terrain_DragDrop);

        }

        /// <summary>
        /// Called with the caller's object types; the steps run in order, and base.Initialize comes
        /// last. A failed index load only clears contentInstalled and setup continues, while an
        /// exception anywhere jumps to the catch, skipping every remaining step and
        /// base.Initialize.
        /// </summary>
        protected virtual void Initialize(GameObjectTypes userDefinedTypes)
        {

            try
            {

                //Load Game Setting
                XML.LoadUserPreferences();



                //Load the Main Xml File.
                Load_LevelIndex();

                //Load Script Xml File
                Load_EventIndex();



                //Load the Quest Information
                XML.LoadQuestInfo();

                // Index 0 holds a default GameObjectTypes instance and index 1 the caller's types.
                XML.gameObjectTypes = new List<GameObjectTypes>();
                XML.gameObjectTypes.Add(new GameObjectTypes());
                XML.gameObjectTypes.Add(userDefinedTypes);


                // Load_LevelIndex and Load_EventIndex clear contentInstalled when their XML cannot
                // be read; setup still continues after this panel is shown, and if a later step
                // throws, the catch replaces the panel with its own message.
                if (!XML.contentInstalled)
                {
                    // Paired with ResumeLayout(false) and PerformLayout below, so the panel is
                    // added in one layout pass.
                    this.SuspendLayout();

                    Label errorLabel = new Label();
                    errorLabel.AutoSize = true;
                    errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    errorLabel.Location = new System.Drawing.Point(10, 10);
                    errorLabel.Text = "Content Project could not be found... ";
                    errorLabel.ForeColor = System.Drawing.Color.Silver;

                    Label errorLabel2 = new Label();
                    errorLabel2.AutoSize = true;
                    errorLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    errorLabel2.Location = new System.Drawing.Point(10, 50);
                    errorLabel2.Text = "Please select \"Download Package\" below, to install content from web.";
                    errorLabel2.ForeColor = System.Drawing.Color.Silver;

                    Panel errorPanel = new Panel();
                    errorPanel.SuspendLayout();
                    errorPanel.Dock = DockStyle.Fill;
                    errorPanel.Controls.Add(errorLabel);
                    errorPanel.Controls.Add(errorLabel2);
                    errorPanel.ResumeLayout(false);
                    errorPanel.PerformLayout();



                    // Clearing first leaves the message panel as the only child, filling the
                    // control.
                    this.Controls.Clear();
                    this.Controls.Add(errorPanel);
                    this.ResumeLayout(false);
                    this.PerformLayout();


                }

                menuSystem = new MenuSystem();



                Init.XML.LoadAssembly("DWGame.dll");

                objectLibrary = new ObjectLibrary();
                collision = new Collision();
                // Shares the single content manager, so UnloadContent releases the renderer's
                // assets along with the fonts.
                renderer = new Renderer(Statics_Engine.SystemSettings.content);


                // Runs once before the first frame so the viewports match the current window size;
                // it needs renderer to be non-null.
                UpdateRendererSettings();


                // The delegates bind to this objectLibrary instance, so the renderer calls back
                // into it for the world, billboards and HUD without holding the library itself.
                renderer.drawObjectLibrary = new Renderer.DrawObjectLibrary(objectLibrary.Draw);
                renderer.drawSprites = new Renderer.DrawSprites(objectLibrary.Draw_Billboards);
                renderer.drawHUD = new Renderer.DrawHUD(objectLibrary.PostDraw_HUD);
                shaderParameters = new ShaderParameters(Statics_Engine.SystemSettings.content);


                // Audio must be initialized before a song can be played.
                Audio.Audio.Initialize();
                Audio.Audio.PlayLevelSong("Theme4");
                screenSaver = new ScreenSaver();

                //start rest screen timer
                Statics_Engine.SystemSettings.screenSaverTimer = Stopwatch.StartNew();

                Statics_Stream.Fonts.Arial = Statics_Engine.SystemSettings.content.Load<SpriteFont>("Content/_fonts/Arial");
                Statics_Stream.Fonts.ComicSans = Statics_Engine.SystemSettings.content.Load<SpriteFont>("Content/_fonts/ComicSansMS");
                Statics_Stream.Fonts.ComicSansSmall = Statics_Engine.SystemSettings.content.Load<SpriteFont>("Content/_fonts/ComicSansSmall");



                //start log for g2l stf
                BravoRa.Engine.Utilities.Logging.setStart(DateTime.Now);
                // The first entry is the start time as text; Update writes this list to disk when
                // launchPostTest is set.
                BravoRa.Engine.Utilities.Logging.G2LLogList.Add(DateTime.Now.ToString());



                fps = new FPSCounter();
                gameRules = new GameLogicController();
                // Must precede any gameRules.Update, because the survival respawn check reads the
                // stopwatch this creates.
                gameRules.StartGameTimer();
                gameControllers = new List<GameController>();
                menuControllers = new List<MenuController>();


                // Runs after both controller lists exist and gets the object library.
                Controllers.ControllerManager.CheckForControllers(objectLibrary);
                base.Initialize();



            }
            catch (Exception ex)
            {
                // Replaces every child control with a panel showing the exception message, placed
                // at y=50 like the second line of the missing-content message.
                Label errorLabel = new Label();
                errorLabel.AutoSize = true;
                errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                errorLabel.Location = new System.Drawing.Point(10, 50);
                errorLabel.Text = "Error Initializing, Prob Due to Content. \n" + ex.Message;
                errorLabel.ForeColor = System.Drawing.Color.Silver;

                Panel errorPanel = new Panel();
                errorPanel.SuspendLayout();
                errorPanel.Dock = DockStyle.Fill;
                errorPanel.Controls.Add(errorLabel);
                errorPanel.ResumeLayout(false);
                errorPanel.PerformLayout();

                this.Controls.Clear();
                this.Controls.Add(errorPanel);
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Rebuilds Statics_Engine.levelInfo from the level index file. Only a root element named
        /// "levels" is read, and each "level" child gives one entry from its name, xmlFile and
        /// description attributes. For example, &lt;levels&gt;&lt;level name="A" xmlFile="a.xml"
        /// description="d"/&gt;&lt;/levels&gt; yields one entry. A missing file, malformed XML or a
        /// missing attribute (Attributes[...] returns null, so .Value throws) lands in the catch
        /// and clears contentInstalled; entries added before the failure remain.
        /// </summary>
        public static void Load_LevelIndex()
        {
            String filepath = "_xml/LevelEdit/_Levels.xml";
            Statics_Engine.levelInfo = new List<Statics_Engine.LevelInfo>();


            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filepath);


                // The document's children include the XML declaration and any comments as well as
                // the root, so nodes are filtered by name.
                XmlNodeList topLevelNodeList = doc.ChildNodes;
                foreach (XmlNode topLevelNode in topLevelNodeList)
                {





                    if (topLevelNode.Name == "levels")
                    {

                        XmlNodeList levelNodeList = topLevelNode.ChildNodes;
                        foreach (XmlNode levelNode in levelNodeList)
                        {
                            if (levelNode.Name == "level")
                            {
                                Statics_Engine.LevelInfo info = new Statics_Engine.LevelInfo();
                                info.name = levelNode.Attributes["name"].Value;
                                info.filepath = levelNode.Attributes["xmlFile"].Value;
                                info.description = levelNode.Attributes["description"].Value;
                                Statics_Engine.levelInfo.Add(info);
                            }
                        }

                    }

                }
            }
            catch
            {
                Init.XML.contentInstalled = false;
                Debug.WriteLine("Error reading xml");
            }
        }
        /// <summary>
        /// Same parsing as Load_LevelIndex, but for "events" children of the events file. Update
        /// reads eventsInfo and levelInfo with the same levelIndex, so both files must list entries
        /// in matching order, and each needs at least levelIndex + 1 entries.
        /// </summary>
        public static void Load_EventIndex()
        {
            String filepath = "_xml/EventSettings/_Levels.xml";
            Statics_Engine.eventsInfo = new List<Statics_Engine.EventsInfo>();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filepath);


                XmlNodeList topLevelNodeList = doc.ChildNodes;
                foreach (XmlNode topLevelNode in topLevelNodeList)
                {
                    if (topLevelNode.Name == "levels")
                    {

                        XmlNodeList levelNodeList = topLevelNode.ChildNodes;
                        foreach (XmlNode levelNode in levelNodeList)
                        {
                            if (levelNode.Name == "events")
                            {
                                Statics_Engine.EventsInfo info = new Statics_Engine.EventsInfo();
                                info.name = levelNode.Attributes["name"].Value;
                                info.filepath = levelNode.Attributes["xmlFile"].Value;
                                info.description = levelNode.Attributes["description"].Value;
                                Statics_Engine.eventsInfo.Add(info);
                            }
                        }

                    }

                }
            }
            catch
            {
                Init.XML.contentInstalled = false;
                Debug.WriteLine("Error reading xml");
            }
        }
        public static void Save_LevelIndex()
        {

        }

        /// <summary>
        /// Clears the pending-load flag first so Update does not load again on the next frame, then
        /// loads objects, then events, resets camera 0, switches to GAME_MODE and notifies
        /// listeners. It needs objectLibrary from Initialize and at least one camera in cameraList.
        /// </summary>
        public static void Load_Level(String LevelXml_FilePath, String ScriptXml_FilePath)
        {
            //Now ready to load level
            Statics_Engine.GameSettings.LoadLevel = false;

            if (HUD == null)
            {
                HUD = new UserInterface.HeadsUpDisplay();
            }

            objectLibrary.LoadLevel(LevelXml_FilePath);


            EventControl.GameEventHandler.LoadEventsXml(ScriptXml_FilePath);
            //reset cameras
            if (Statics_Engine.levelIndex == 0)
            {
                // Level index 0 puts camera 0 in edit mode; any other index gets a fixed position
                // and GAMEOVER mode.
                Statics_Stream.RenderSettings.cameraList[0].mode = Camera.CameraMode.EDIT;
            }
            else
            {
                Statics_Stream.RenderSettings.cameraList[0].fixedPosition = new Vector3(1500, 11000, 1500);
                Statics_Stream.RenderSettings.cameraList[0].mode = Camera.CameraMode.GAMEOVER;
            }





            // From here Update runs object updates instead of the menu, and Draw renders the world
            // without the menu overlay.
            Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_MODE;

            onLevelChange(new EventArgs());

        }




        /// <summary>
        /// Per frame: record dt, resize viewports if needed, copy camera 0's viewport, load a
        /// pending level, route input, update world or menu, update FPS and audio, handle survey
        /// requests, then run the base update.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {

            // Seconds as a float; a 1/60 s step gives dt ≈ 0.0167.
            Statics_Engine.SystemSettings.dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            UpdateRendererSettings();

            // Copied after UpdateRendererSettings so it reflects any viewport reset done this
            // frame.
            Statics_Engine.GameSettings.viewport = Statics_Stream.RenderSettings.cameraList[0].viewport;


            //Load level if everything is ready
            if (Statics_Engine.GameSettings.LoadLevel)
            {
                // Both lists are indexed with the same levelIndex, so a level and its event script
                // are paired by position.
                Load_Level(Statics_Engine.levelInfo[Statics_Engine.levelIndex].filepath, Statics_Engine.eventsInfo[Statics_Engine.levelIndex].filepath);
            }


            if (Statics_Engine.SystemSettings.WINDOW_IN_FOCUS)
            {
                UpdateControllers();
            }

            // While the compiler console is enabled, neither the world nor the menu updates; FPS,
            // audio and the survey checks still run.
            if (!Statics_Engine.SystemSettings.enableCompilerConsole)
            {
                if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE)
                {
                    //update all object computations
                    objectLibrary.Update(ref objectLibrary, collision);


                    majikWand.Update(objectLibrary);
                }
                else
                {
                    if (Statics_Engine.SystemSettings.WINDOW_IN_FOCUS)
                    {
                        menuSystem.Update(objectLibrary);
                    }
                }
            }
            if (Statics_Engine.SystemSettings.enableFPSDisplay)
            {
                fps.Update();
            }

            Audio.Audio.Update();



            if (launchPreTest)
            {
                if(onSurveyPretest != null)
                {
                    onSurveyPretest(this, new EventArgs());
                    launchPreTest = false;
                }
            }
            if(launchPostTest)
            {
                // The file names start with the student ID, so ID 123 writes "123-G2Llog.txt" and
                // "123-G2LPositionalLog.txt".
                BravoRa.Engine.Utilities.Logging.writeG2LLog(Statics_Engine.PlayerSettings.studentIDNumber + "-G2Llog.txt", BravoRa.Engine.Utilities.Logging.G2LLogList);
                BravoRa.Engine.Utilities.Logging.writeG2LLog(Statics_Engine.PlayerSettings.studentIDNumber + "-G2LPositionalLog.txt", BravoRa.Engine.Utilities.Logging.G2LPositionalLog);
                if(onSurveyPosttest != null)
                {
                    onSurveyPosttest(this, new EventArgs());
                    launchPostTest = false;
                   
                }
            }


            base.Update(gameTime);
        }

        /// <summary>
        /// If the device viewport differs from the stored window size in either dimension, it
        /// re-detects resolution and the default viewport, then rebuilds one viewport per player
        /// for TOTAL_PLAYERS.
        /// </summary>
        private void UpdateRendererSettings()
        {
            if (Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Height != Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT ||
                Statics_Stream.RenderSettings.graphics.GraphicsDevice.Viewport.Width != Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH)
            {
                renderer.AutoDetectResolution();
                renderer.AutoDetectWindowAndDefaultViewport();
                Renderer.ResetViewports(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
            }
        }

        /// <summary>
        /// In GAME_MODE, each game controller runs only while its human is alive, then the match
        /// rules run once; in every other state, all menu controllers run instead.
        /// </summary>
        private void UpdateControllers()
        {
            if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE)
            {
                foreach (GameController g in gameControllers)
                {
                    // playerNumber is an index into humans, so each controller's player
                    // number must match a human slot.
                    if (objectLibrary.humans[g.playerNumber].IsAlive())
                    {
                        g.Update(ref objectLibrary, ref menuSystem);
                    }
                }
                gameRules.Update(ref objectLibrary);
            }
            else
            {

                foreach (MenuController m in menuControllers)
                {
                    m.Update(ref objectLibrary, ref menuSystem);
                }

            }
        }




        /// <summary>
        /// In GAME_MODE only the world is drawn; in GAME_PAUSE the world is drawn and then the menu
        /// over it; any other state draws only the menu. FPS is drawn last, on top.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {


            // Stored for other code to read during drawing.
            Statics_Engine.SystemSettings.elementalGameTime = gameTime;

            if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE ||
                Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_PAUSE)
            {

                renderer.Draw(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
            }
            if (!(Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE))
            {
                menuSystem.Draw(renderer.spriteBatch, screenSaver);
            }

            fps.Draw(renderer.spriteBatch);

            base.Draw(gameTime);
        }

        /// <summary>
        /// Saves preferences before exiting, and turns off the FPS display so fps.Update no longer
        /// runs.
        /// </summary>
        protected virtual void CheckExit()
        {
            //Save Game Setting
            XML.SaveUserPreferences();

            Statics_Engine.SystemSettings.enableFPSDisplay = false;
            Exit();
        }

        /// <summary>
        /// The base unload runs first; after Dispose, the shared content manager can no longer load
        /// assets.
        /// </summary>
        protected override void UnloadContent()
        {
            base.UnloadContent();
            Statics_Engine.SystemSettings.content.Unload();
            Statics_Engine.SystemSettings.content.Dispose();
        }



        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (HUD != null)
            {
                // The HUD receives the control's full pixel size as a Vector2.
                HUD.Resize(new Vector2((float)Size.Width, (float)Size.Height));
            }
        }



        void terrain_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Bitmap))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        void terrain_DragDrop(object sender, DragEventArgs e)
        {
            // Sets the first human's held object to a uniform scale of 100 on each axis; the
            // dropped data itself is not read.
            objectLibrary.humans[0].holdingObject.mass.scale = new Vector3(100);
        }




        /// <summary>
        /// OnActivated and OnDeactivated track window focus in the same flag that Update checks
        /// before handling input.
        /// </summary>
        protected override void OnActivated(Object sender, EventArgs args)
        {
            Statics_Engine.SystemSettings.WINDOW_IN_FOCUS = true;
        }

        protected override void OnDeactivated(Object sender, EventArgs args)
        {
            Statics_Engine.SystemSettings.WINDOW_IN_FOCUS = false;
        }
        /// <summary>
        /// Static so code without an engine instance can turn input on or off, as OnMouseDown does.
        /// </summary>
        public static void Activate()
        {
            Statics_Engine.SystemSettings.WINDOW_IN_FOCUS = true;
        }
        public static void Deactivate()
        {
            Statics_Engine.SystemSettings.WINDOW_IN_FOCUS = false;
        }

        protected void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Activate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Each confirmed close moves gameState one step: GAME_MODE to FINALIZE_G2LSTUFF, then
        /// GAME_OVER, then EXIT. A step cancels the close, so its screen shows and EXIT saves the
        /// preferences; in any other state the close goes on.
        /// </summary>
        public static void DoExit(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close in every state; only a Yes reaches the state steps.
            if (MessageBox.Show("Would you like to close the application?", "Allow Close?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                e.Cancel = true;
            else
            {
                if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_MODE)
                {
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.FINALIZE_G2LSTUFF;
                    e.Cancel = true;
                }
                else if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.FINALIZE_G2LSTUFF)
                {
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.GAME_OVER;
                    e.Cancel = true;
                }
                else if (Statics_Engine.SystemSettings.gameState == Enums_Engine.EngineState.GAME_OVER)
                {
                    Statics_Engine.SystemSettings.gameState = Enums_Engine.EngineState.EXIT;
                    e.Cancel = true;
                }
            }
        }



    }

}
