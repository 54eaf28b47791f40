/*
 * Class:		BravoRaGame
 * 
 * Description: BravoRaGame is the main class for initializing devices,
 *              loading resources and containing primary methods.
 */
#region Using Directives

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Stream;
using BravoRa.Engine;
using BravoRa.Engine.Menus;
using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;
using BravoRa.Game.Controllers;
using BravoRa.Game.GameObjects;
using BravoRa.Game.Menus;
using BravoRa.Game.RuleBook;
using BravoRa.Game.Globals;
using BravoRa.Engine.ObjectLib;
using System.Windows.Forms;
#endregion

namespace BravoRa.Game
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class BravoRaGame : BravoRaEngine
    {
        /// <summary>
        /// Constructor for game.
        /// </summary>
        public BravoRaGame()
        {
            // The game control fills its parent form or container.
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The engine sets up the controllers and the game rules and runs them each frame.
            base.Initialize(new GameObjects.UserDefinedTypes());

            menuSystem = new GameMenuSystem();
            this.IsMouseVisible = false;
        }

      
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Controllers and rules run in the engine's update. Exit is checked before the base
            // update of this frame.
            CheckExit();
            base.Update(gameTime);
        }

     

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
           
            base.Draw(gameTime);
            renderer.DisableSpriteBatches();
        }

        /// <summary>
        /// Depending on current menu being drawn, can exit cleanly
        /// </summary>
        protected override void CheckExit()
        {
          

            if (Statics_Engine.SystemSettings.gameState == EngineState.EXIT)
            {
                // Rumble is stopped before the base exit so pads are not left vibrating.
                BravoRa.Engine.Controllers.Controller.StopRumble(objectLibrary);
                
                base.CheckExit();
            }
        }



        /// <summary>
        /// This is required for design support
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BravoRaGame
            // 
            this.Name = "BravoRaGame";
            this.Size = new System.Drawing.Size(537, 314);
            this.ResumeLayout(false);

        }
    }
}
