/*
 * Class:		TitleScreen
 * 
 * Description: TilteScreen is the games title screen.
 * Notes:       if menu and background texture don't match
 *              the background will appear scewed.
 * 
*/

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Stream;
using BravoRa.Engine;
using BravoRa.Engine.Menus;
using BravoRa.Engine.Globals;
using static BravoRa.Engine.Globals.Enums_Engine;

namespace BravoRa.Game.Menus
{
    /// <summary>
    /// Title screen that draws a centred background, one falling and spinning snowflake, and the
    /// menu on top.
    /// </summary>
    public class TitleScreen : GameScreen
    {
        Texture2D snowFlake;
        Random rand = new Random();
        Vector2 location;
        Vector2 scale;
        float rotation;
        float frontBack;
        Vector2 backgroundLocation;
        Vector2 backgroundOrigin;
        
        public TitleScreen(EngineState GameEngineState)
            : base(GameEngineState)
        {

            // The menu is anchored at the centre of the game window.
            this.menu = new GameMenu("", Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 2, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2);


            // The float casts avoid integer division, which would make 1280/720 equal 1. For
            // example, 1280x720 gives 1.78 and loads the wide art, while 1024x768 gives 1.33 and
            // loads the standard art.
            if ((float)Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / (float)Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT > 1.5)
                SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/TitleScreen_wide"));
            else
                SetBackground(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/TitleScreen"));
            snowFlake = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/snowflake-brush-set");
            location = new Vector2(200, 0);
            rotation = 0.0f;
            scale = new Vector2(.5f, .5f);
            backgroundLocation = new Vector2(Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 2, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2);
            // Needs backgroundTexture, which SetBackground has just set, so this line must follow
            // it. Pairing this centre origin with a centre location places the texture at the
            // middle of the window.
            backgroundOrigin = new Vector2(backgroundTexture.Width / 2, backgroundTexture.Height / 2);

        }


        public override void Draw(SpriteBatch spriteBatch)
        {

            if (backgroundTexture != null)
            {
                // Background is drawn at layer depth 1; the snowflake uses frontBack, which keeps
                // its default of 0.
                spriteBatch.Draw(backgroundTexture, backgroundLocation, null, Color.White, 0.0f, backgroundOrigin, new Vector2(1, 1), SpriteEffects.None, 1);
            }
            // Once the flake passes the bottom edge, it restarts at the top at a random x between
            // 0 and the window width.
            if (location.Y > Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT)
            {
                location.X = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH * (float)rand.NextDouble();
                location.Y = 0;
            }
            // Wrapping after a full turn keeps the rotation value small.
            if (rotation > (2 * Math.PI))
            {
                rotation = 0.0f;
            }
            // Movement happens once per Draw call, so the flake falls 1.1 pixels and turns 0.01
            // radians each frame, and its speed depends on the frame rate.
            location.Y += 1.1f;
            rotation += 0.01f;
            spriteBatch.Draw(snowFlake, location, null, Color.White, rotation, new Vector2(snowFlake.Width / 2, snowFlake.Height / 2), scale, SpriteEffects.None, frontBack);
            menu.Draw(spriteBatch);
                       
           
           
        }


    }
}
