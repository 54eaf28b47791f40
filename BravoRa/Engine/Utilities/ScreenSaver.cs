/*
 * Switches the shared draw effect to its anti-burn technique and feeds it the real elapsed time.
 * Begin and End must be called in pairs around the drawing they should shade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Globals;
using BravoRa.Stream;

namespace BravoRa.Engine.Utilities
{
    public class ScreenSaver
    {
        public ScreenSaver()
        {
        }

        public void AntiBurnScreenSaverBegin(SpriteBatch spriteBatch)
        {
            ShaderParameters.DrawFX.screenSaverTime.SetValue((float)Statics_Engine.SystemSettings.elementalGameTime.TotalRealTime.TotalSeconds);
            ShaderParameters.DrawFX.effect.CurrentTechnique = ShaderParameters.DrawFX.effect.Techniques["AntiBurn"];
            ShaderParameters.DrawFX.effect.Begin();
            ShaderParameters.DrawFX.effect.CurrentTechnique.Passes[0].Begin();
        }

        public void AntiBurnScreenSaverEnd(SpriteBatch spriteBatch)
        {
            // The technique is not switched back, so CurrentTechnique stays AntiBurn for later
            // users of the same effect.
            ShaderParameters.DrawFX.effect.CurrentTechnique.Passes[0].End();
            ShaderParameters.DrawFX.effect.End();
        }
    }
}
