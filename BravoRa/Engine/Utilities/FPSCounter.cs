/*
 * Counts Update calls over windows of at least one second and, while the setting is on, draws the
 * last window's rate at (10, 10).
 */
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Utilities
{
    /// <summary>
    /// Counts updates per second and draws the rate in the top left corner while enabled.
    /// </summary>
    public class FPSCounter
    {
        private Stopwatch timer = Stopwatch.StartNew();
        private int frames = 0;
        private int fps = 0;

        public void Update()
        {
            frames++;
            if (timer.ElapsedMilliseconds >= 1000)
            {
                // The count is scaled by the real window length: 62 updates over 1033 ms give
                // 62000 / 1033, truncated to 60.
                fps = (int)(frames * 1000 / timer.ElapsedMilliseconds);
                frames = 0;
                timer.Reset();
                timer.Start();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Statics_Engine.SystemSettings.enableFPSDisplay)
            {
                // Opens its own batch, so it must be called outside any Begin/End pair.
                spriteBatch.Begin();
                spriteBatch.DrawString(Statics_Stream.Fonts.Arial, "FPS: " + fps, new Vector2(10, 10), Color.Yellow);
                spriteBatch.End();
            }
        }
    }
}
