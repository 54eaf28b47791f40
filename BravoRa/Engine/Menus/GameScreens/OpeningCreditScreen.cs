/*
 * Shows the credit screen, whose background pulses in opacity. On its first update it sets the
 * engine flag that starts the pre-test. Update drives the fade each frame. Draw moves a falling,
 * spinning position that wraps to the top at a random X, then hands drawing to the base screen.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Controllers;
using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Menus.GameScreens
{
    public class OpeningCreditScreen : GameScreen
    {
        private Texture2D snowFlake;
        private Vector2 location;
        private Vector2 scale;
        private float rotation;
        private float frontBack;
        private Vector2 backgroundLocation, backgroundOrigin;
        private float alpha = 1.0f;
        private bool alphaIncreasing = false;
        private Random rand = new Random();
        private bool surveyLaunched = false;

        public OpeningCreditScreen(Enums_Engine.EngineState GameEngineState)
            : base(GameEngineState)
        {
            menu = new GameMenu("",Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 2, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2);
            SetBackground( Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/CreditScreen"),1.0f);

            //snow
            snowFlake =  Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/thoughtImage");
            location = new Vector2(200, 0);
            rotation = 0;
            scale = new Vector2(0.5f, 0.5f);
        }

        public override void Update(ObjectLib.ObjectLibrary objectLibrary)
        {
            base.Update(objectLibrary);
            // The flag guard sets launchPreTest only once per screen instance, even though Update
            // runs every frame.
            if (!surveyLaunched)
            {
                surveyLaunched = true;
                BravoRaEngine.launchPreTest = true;
            }
            // Opacity rises by 0.005 and falls by 0.01 per update. A full cycle takes about 100
            // updates up from 0.5 to 1.0 and 50 updates back down.
            if (alphaIncreasing)
            {
                alpha += 0.005f;
                if (alpha >= 1.0)
                {
                    alphaIncreasing = !alphaIncreasing;
                }
            }
            else
            {
                alpha -= 0.01f;
                if (alpha <= 0.5f)
                {
                    alphaIncreasing = !alphaIncreasing;
                }
            }
            SetAlpha(alpha);
        }

        
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The position moves only when Draw is called: 1.1 pixels down per call, wrapping once
            // it passes the window height.
            if (location.Y > Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT)
            {
                //reset
                location.X = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH * (float)rand.NextDouble();
                location.Y = 0;
            }
            // Rotation grows by 0.01 per call and wraps to 0 just past 2π.
            if (rotation > 2*Math.PI)
            {
                rotation = 0;
            }

            location.Y += 1.1f;
            rotation += .01f;
            base.Draw(spriteBatch);
        }
    }
}
