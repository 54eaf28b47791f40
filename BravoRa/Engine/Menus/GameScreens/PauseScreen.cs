/*
 * Shows a pause menu over the game and copies its choices into the engine's global settings and
 * the paused player's controls. The constructor builds the option list and loads the current
 * settings into it through SetDefaults. When play resumes, MenuStart calls Commit to write each
 * active choice back, then returns the engine to game mode. Draw shows the background across the
 * whole screen and then the option menu inside the viewport of the player who paused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class PauseScreen : GameScreen
    {
        Texture2D hintsTexture;
        GameMenu playerPauseMenu;

        public PauseScreen(EngineState GameEngineState)
            : base(GameEngineState)
        {
            // The base class's menu field gets an empty, untitled menu at the origin, while the
            // options live in playerPauseMenu, which ActiveMenu returns for input.
            menu = new GameMenu("", 000.0f, 000.0f);

            // The options are looked up later by these exact title strings, and Commit compares
            // against the exact choice strings. Renaming either one here breaks the lookup or
            // sends every value to its else branch.
            playerPauseMenu = new GameMenu("Paused", 150.0f, 30.0f);
            playerPauseMenu.SetDrawMenuTitle(false);

            // Unlike the other options, this one lists "No" first, so index 1 means inverted, as
            // SetPlayerOptions relies on.
            playerPauseMenu.AddMenuOption("Invert rotation", new string[]{ "No", "Yes"});
            playerPauseMenu.AddMenuOption("Rumble", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("ShadowMap1", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("ShadowMap2", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("Terrain Bump Mapping", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("Terrain Multi-Texturing", new string[] { "Yes", "No" });
            playerPauseMenu.AddMenuOption("Light Sources", new string[] { "2", "1" });
            playerPauseMenu.AddMenuOption("Music", new string[] { "On", "Off" });
            playerPauseMenu.AddMenuOption("Sound Effects", new string[] { "On", "Off" });

            SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/black"), 0.3f);

            // Called last, after every option exists, so the menu opens showing the current global
            // settings rather than each option's first choice.
            SetDefaults();
        }

        /// <summary>
        /// Loads only the invert-rotation choice from the given player. Index 1 selects "Yes",
        /// because that option's choices are ordered No, Yes.
        /// </summary>
        public void SetPlayerOptions(Player player)
        {
            if (player.controlsInverted)
            {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Invert rotation")).SetCurrentIndex(1);
            }
            else
            {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Invert rotation")).SetCurrentIndex(0);
            }
        }

        /// <summary>
        /// Copies the global flags into the menu. For the Yes/No and On/Off options, index 0 is the
        /// enabled choice. Light Sources is reversed: its choices are "2", "1", so a true
        /// singleLightSource selects index 1.
        /// </summary>
        public void SetDefaults()
        {
            if (Statics_Engine.SystemSettings.enableShadowMap1) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1")).SetCurrentIndex(1);
            }

            if (Statics_Engine.SystemSettings.enableShadowMap2) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2")).SetCurrentIndex(1);
            }

            if (Statics_Engine.SystemSettings.enableTerrainBumpMapping) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping")).SetCurrentIndex(1);
            }

            if (Statics_Engine.SystemSettings.enableTerrainMultiTexturing) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing")).SetCurrentIndex(1);
            }

            if (Statics_Engine.SystemSettings.singleLightSource) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources")).SetCurrentIndex(1);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources")).SetCurrentIndex(0);
            }

            if (Statics_Engine.SystemSettings.music) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Music")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Music")).SetCurrentIndex(1);
            }

            if (Statics_Engine.SystemSettings.soundFX) {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects")).SetCurrentIndex(0);
            } else {
                ((GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects")).SetCurrentIndex(1);
            }
        }

        /// <summary>
        /// Resumes play. Commit runs before playerThatPaused is reset to -1, because Commit uses
        /// that value to choose which human's controls to change.
        /// </summary>
        public override void MenuStart(ObjectLibrary objectLibrary)
        {
            Audio.Audio.MenuStart();

            Commit(objectLibrary);
            Statics_Engine.SystemSettings.gameState = EngineState.GAME_MODE;
            Statics_Engine.PlayerSettings.playerThatPaused = -1;

            // Reset followed by Start restarts the screensaver timer from zero, so time spent
            // paused does not count toward it.
            Statics_Engine.SystemSettings.screenSaverTimer.Reset();
            Statics_Engine.SystemSettings.screenSaverTimer.Start();
        }

        /// <summary>
        /// The back action does nothing on this screen.
        /// </summary>
        public override void MenuBack()
        {
        }

        /// <summary>
        /// Writes every active choice to its target. The paused player's index must be valid for
        /// objectLibrary.humans when this runs. Each test is an exact string match, so any other
        /// text counts as off.
        /// </summary>
        public void Commit(ObjectLibrary objectLibrary)
        {
            // Only the paused player's own controls change; every other human keeps its setting.
            GameMenuOption option = (GameMenuOption)playerPauseMenu.GetMenuElement("Invert rotation");
            if (option.GetActiveOption() == "Yes")
            {
                objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused].controlsInverted = true;
            }
            else
            {
                objectLibrary.humans[Statics_Engine.PlayerSettings.playerThatPaused].controlsInverted = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap1");
            if (option.GetActiveOption() == "Yes")
            {
                Statics_Engine.SystemSettings.enableShadowMap1 = true;
            }
            else
            {
                Statics_Engine.SystemSettings.enableShadowMap1 = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2");
            if (option.GetActiveOption() == "Yes")
            {
                Statics_Engine.SystemSettings.enableShadowMap2 = true;
            }
            else
            {
                Statics_Engine.SystemSettings.enableShadowMap2 = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Bump Mapping");
            if (option.GetActiveOption() == "Yes")
            {
                Statics_Engine.SystemSettings.enableTerrainBumpMapping = true;
            }
            else
            {
                Statics_Engine.SystemSettings.enableTerrainBumpMapping = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Terrain Multi-Texturing");
            if (option.GetActiveOption() == "Yes")
            {
                Statics_Engine.SystemSettings.enableTerrainMultiTexturing = true;
            }
            else
            {
                Statics_Engine.SystemSettings.enableTerrainMultiTexturing = false;
            }

            // This block runs after ShadowMap2 has already been written. For example, choosing
            // ShadowMap2 "Yes" with Light Sources "1" still leaves enableShadowMap2 false, because
            // this later block overrides it.
            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Light Sources");
            if (option.GetActiveOption() == "1")
            {
                Statics_Engine.SystemSettings.singleLightSource = true;

                // Choosing one light source switches ShadowMap2 off: the option advances to its
                // last choice, "No", and the flag written above is cleared now.
                option = (GameMenuOption)playerPauseMenu.GetMenuElement("ShadowMap2");
                option.NextOption();
                Statics_Engine.SystemSettings.enableShadowMap2 = false;
            }
            else
            {
                // Choosing "2" restores two light sources but does not switch ShadowMap2 back on;
                // that flag keeps whatever its own option gave above.
                Statics_Engine.SystemSettings.singleLightSource = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Music");
            if (option.GetActiveOption() == "On")
            {
                Statics_Engine.SystemSettings.music = true;
            }
            else
            {
                Statics_Engine.SystemSettings.music = false;
            }

            option = (GameMenuOption)playerPauseMenu.GetMenuElement("Sound Effects");
            if (option.GetActiveOption() == "On")
            {
                Statics_Engine.SystemSettings.soundFX = true;
            }
            else
            {
                Statics_Engine.SystemSettings.soundFX = false;
            }
            
        }

        // The arrow keys act on the options of the paused player.
        protected override GameMenu ActiveMenu
        {
            get { return playerPauseMenu; }
        }

        /// <summary>
        /// Draws in two passes. The background and base content use the full default viewport. The
        /// options use the paused player's camera viewport.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            GraphicsDevice graphicsDevice = BravoRa.Stream.Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            // The viewport is reset to the default before base.Draw, so the base drawing covers
            // the whole screen and not the last camera's area.
            graphicsDevice.Viewport = BravoRa.Stream.Statics_Stream.RenderSettings.defaultViewport;
            base.Draw(spriteBatch);

            // A value of -1 means no player is paused, so only the base drawing appears.
            if (Statics_Engine.PlayerSettings.playerThatPaused != -1)
            {
                // With more than two players, a smaller font is used for the options.
                if (Statics_Engine.SystemSettings.TOTAL_PLAYERS > 2)
                {
                    playerPauseMenu.SetFont(Stream.Statics_Stream.Fonts.ComicSansSmall);
                }
                else
                {
                    playerPauseMenu.SetFont(Stream.Statics_Stream.Fonts.ComicSans);
                }

                // The viewport is changed between End and Begin, so sprites already queued are
                // flushed under the full-screen viewport and the menu is drawn under the camera's
                // viewport.
                spriteBatch.End();
                graphicsDevice.Viewport = Stream.Statics_Stream.RenderSettings.cameraList[Statics_Engine.PlayerSettings.playerThatPaused].viewport;
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                // The hints image is stretched to fill the paused player's viewport, and only when
                // a texture is set.
                if (hintsTexture != null) { spriteBatch.Draw(hintsTexture, new Rectangle(0, 0, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height), Color.White); }

                playerPauseMenu.Draw(spriteBatch);
                spriteBatch.End();
                // The batch is begun again before returning because Draw was entered with a begun
                // batch, so the caller finds it in the same state.
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            }
        }
    }
}
