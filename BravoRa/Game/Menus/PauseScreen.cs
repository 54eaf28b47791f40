/*
 * Class:		PauseScreen
 * 
 * Description: PauseScreen is the pause screen.  It can be activated
 *              from any section of the game's cycle.
 * Notes:       
 * 
*/
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Stream;
using BravoRa.Engine;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Menus;
using BravoRa.Game.GameObjects;
using BravoRa.Engine.ObjectLib;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Engine.Audio;

namespace BravoRa.Game.Menus
{
    /// <summary>
    /// Pause screen with two menus: an empty base menu, and playerPauseMenu holding the real
    /// options, which is drawn in the viewport of the player who paused.
    /// </summary>
    public class PauseScreen : GameScreen
    {
        #region Private Members

        Texture2D hintsTexture;
        GameMenu playerPauseMenu;       
        #endregion

        #region Constructor

        public PauseScreen(EngineState GameEngineState)
            : base(GameEngineState)
        {
            // The base menu is left empty at the origin; it exists so the screen has a menu object
            // while the options live in playerPauseMenu.
            menu = new GameMenu("", 0, 0);            
            playerPauseMenu = new GameMenu("Paused", 150, 30);
            playerPauseMenu.SetDrawMenuTitle(false);

            // For each option, index 0 is the first string in its array. Most options list "Yes"
            // or "On" first, but Invert rotation lists "No" first and Light Sources lists "2"
            // first. SetPlayerOptions and SetDefaults set options by index, while Commit compares
            // the text, so reordering or renaming a choice must be matched in all three methods.
            playerPauseMenu.AddMenuOption("Invert rotation", new string[] { "No", "Yes" });
            playerPauseMenu.AddMenuOption("Rumble", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("ShadowMap1",new string[]{"Yes","No"});
            playerPauseMenu.AddMenuOption("ShadowMap2", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("Terrain Bump Mapping", new string[] { "Yes", "No" });            
            playerPauseMenu.AddMenuOption("Terrain Multi-Texturing", new string[] { "Yes", "No" });
            
            // Index 0 means two light sources; index 1 ("1") corresponds to singleLightSource
            // being true.
            playerPauseMenu.AddMenuOption("Light Sources", new string[] { "2", "1" });  

            playerPauseMenu.AddMenuOption("Music", new string[] { "On", "Off" });
            playerPauseMenu.AddMenuOption("Sound Effects", new string[] { "On", "Off" });

            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/black"), 0.3f);
            
            // Copies the current engine settings into the menu so it opens showing what is already
            // in effect.
            SetDefaults();
        }

        #endregion

        #region Stream Methods
        /// <summary>
        /// Sets options on player pause menu
        /// <param name="player">The player being manipulated</param>
        /// </summary>
        public void SetPlayerOptions(Human player)
        {
            // The per-player options have different index meanings: inverted controls select index
            // 1 ("Yes"), while enabled rumble selects index 0 ("Yes"), because the two choice
            // lists are ordered differently.
            if (player.controlsInverted )
                ((GameMenuOption) playerPauseMenu.GetMenuElement("Invert rotation")).SetCurrentIndex(1);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Invert rotation")).SetCurrentIndex(0);

            if(player.rumbleEnabled )
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Rumble")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Rumble")).SetCurrentIndex(1);
        }
        
        /// <summary>
        /// Sets menu options to noramal default
        /// </summary>
        public void SetDefaults()
        {
            // Only global system settings are read here; the per-player choices are set by
            // SetPlayerOptions.
            if (Statics_Engine.SystemSettings.enableShadowMap1)
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1")).SetCurrentIndex(1);

            if (Statics_Engine.SystemSettings.enableShadowMap2)
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2")).SetCurrentIndex(1);

            if (Statics_Engine.SystemSettings.enableTerrainBumpMapping)
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping")).SetCurrentIndex(1);

            if (Statics_Engine.SystemSettings.enableTerrainMultiTexturing)
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing")).SetCurrentIndex(1);

            if(Statics_Engine.SystemSettings.singleLightSource )
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources")).SetCurrentIndex(1);
            else
                 ((GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources")).SetCurrentIndex(0);
            
            if(Statics_Engine.SystemSettings.music )
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Music")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Music")).SetCurrentIndex(1);

            if (Statics_Engine.SystemSettings.soundFX )
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects")).SetCurrentIndex(0);
            else
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects")).SetCurrentIndex(1);
        }

        /// <summary>
        /// Initiates menu
        /// </summary>
        /// <param name="objectLibrary">Reference to the object library</param>
        public override void MenuStart(ObjectLibrary objectLibrary)
        {
            // Leaving the pause screen applies the menu, returns to GAME_MODE and clears
            // playerThatPaused. Commit must run before playerThatPaused is reset to -1, because
            // Commit uses it to index humans.
            Audio.MenuStart();

            Commit(objectLibrary);

            Statics_Engine.SystemSettings.gameState = EngineState.GAME_MODE;
            Statics_Engine.PlayerSettings.playerThatPaused = -1;
        
            // Reset then Start makes the screen-saver timer count from zero at resume.
            Statics_Engine.SystemSettings.screenSaverTimer.Reset();
            Statics_Engine.SystemSettings.screenSaverTimer.Start();
        }

        /// <summary>
        /// Not in used
        /// </summary>
        public override void MenuBack()
        {}

         /// <summary>
         /// Confirms option changes in the menu
         /// </summary>
         /// <param name="objectLibrary">Reference to the object library</param>
        public void Commit(ObjectLibrary objectLibrary)
        {
            // Each option is read by its displayed text. The per-player fields are written to
            // humans[playerThatPaused], so that value must be a valid player index when this runs.
            GameMenuOption option;

          
            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Invert rotation");
            if (option.GetActiveOption() == "Yes")
                objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused].controlsInverted = true;
            else
                objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused].controlsInverted = false;

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Rumble");
            // The cast to Human is needed to reach rumbleEnabled; controlsInverted is set above
            // without one.
            if (option.GetActiveOption() == "Yes")
                ((Human)objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused]).rumbleEnabled = true;
            else
                ((Human)objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused]).rumbleEnabled = false;

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1");
            if (option.GetActiveOption() == "Yes")
                Statics_Engine.SystemSettings.enableShadowMap1 =true;
            else
                Statics_Engine.SystemSettings.enableShadowMap1 = false;

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2");                        
            if (option.GetActiveOption() == "Yes")
                Statics_Engine.SystemSettings.enableShadowMap2 = true;
            else
                Statics_Engine.SystemSettings.enableShadowMap2 = false;
                       
            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping");             
            if (option.GetActiveOption() == "Yes")
                Statics_Engine.SystemSettings.enableTerrainBumpMapping = true;
            else
                Statics_Engine.SystemSettings.enableTerrainBumpMapping = false;
 
            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing");
            if (option.GetActiveOption() == "Yes")
                Statics_Engine.SystemSettings.enableTerrainMultiTexturing = true;
            else
                Statics_Engine.SystemSettings.enableTerrainMultiTexturing = false;

            // One light source switches ShadowMap2 off, in the menu (its last choice, "No") and
            // in the setting committed above.
            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources");
            if (option.GetActiveOption() == "1")
            {
                Statics_Engine.SystemSettings.singleLightSource =true; 
                // also switch the ShadowMap2 option
                option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2");
                option.NextOption();
                // This overrides the ShadowMap2 value committed earlier in this method, so this
                // block must stay after the ShadowMap2 block.
                Statics_Engine.SystemSettings.enableShadowMap2 = false;
            }
            else
                Statics_Engine.SystemSettings.singleLightSource = false;

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Music");
            // Music and Sound Effects compare against "On", not "Yes", matching their choice
            // strings.
            if (option.GetActiveOption() == "On")
                Statics_Engine.SystemSettings.music = true;
            else
                Statics_Engine.SystemSettings.music = false;

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects");
            if (option.GetActiveOption() == "On")
                Statics_Engine.SystemSettings.soundFX = true;
            else
                Statics_Engine.SystemSettings.soundFX = false;
        }
        #endregion

        #region Draw Method

        /// <summary>
        /// Expects spriteBatch to be already begun. The base draw runs in the default viewport.
        /// When a player has paused, the batch is ended, the viewport is switched to that player's
        /// camera, hints and the menu are drawn in their own batch, and the batch is begun again so
        /// the caller can end it. The viewport is left on the player's camera.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
             graphicsDevice.Viewport = Statics_Stream.RenderSettings.defaultViewport;
             base.Draw(spriteBatch);            
            
             if (Statics_Engine.PlayerSettings.playerThatPaused != -1)
             {
                 // With more than two players, the paused player's menu uses the smaller font.
                 if (Statics_Engine.SystemSettings.TOTAL_PLAYERS > 2)
                 {
                     playerPauseMenu.SetFont(Statics_Stream.Fonts.ComicSansSmall);
                 }
                 else
                 {
                     playerPauseMenu.SetFont(Statics_Stream.Fonts.ComicSans);
                 }

                 // Ending the batch now flushes the sprites queued so far while the default
                 // viewport is still set; otherwise they would render in the player's viewport.
                 spriteBatch.End();

                 graphicsDevice.Viewport = Statics_Stream.RenderSettings.cameraList[Statics_Engine.PlayerSettings.playerThatPaused].viewport;
                 spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                 if (hintsTexture != null)
                     spriteBatch.Draw(hintsTexture, new Rectangle(0, 0, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height), Color.White);
                
             

                 playerPauseMenu.Draw(spriteBatch);
                 spriteBatch.End();

                 // Reopened so the caller's later End call still has a batch to match.
                 spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
               
             }
          
        }

        #endregion
    }
}
