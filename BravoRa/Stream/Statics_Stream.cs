using System.Collections.Generic;

using BravoRa.Stream;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace BravoRa.Stream
{
    /// <summary>
    /// Global rendering state shared by the renderer, AI vision and the game.
    /// </summary>
    public static class Statics_Stream
    {
        ///<summary>
        ///Rendering related settings and constructs used the renderer.
        ///<para></para>Though this structure holds globals, I personally do not like using
        ///<br></br>globals. This is why it is a struct.
        ///<para></para>The overall idea is show that globals can be useable with a little structure.
        ///<para></para>Each Global Variable <c>MUST</c> be briefly explained to prevent confusion.
        ///</summary>
        public struct RenderSettings
        {
            // Holds the device used for graphics
            public static Nuclex.GraphicsDeviceManager graphics;

            // Holds all the cameras in the game
            public static List<Camera> cameraList = new List<Camera>();

            // Holds the view projection matrix for the effect shader
            public static Matrix matrixView;

            // Holds the perpective projection matrix for the effect shader
            public static Matrix matrixProjection;

            // Holds the world matrix for the effect shader
            public static Matrix matrixPosition;

            // Overall window width/height sizes used in rendering to a target
            public static int GAME_WINDOW_WIDTH = 800;
            /// <summary>
            /// Also set from the viewport when a render target is created.
            /// </summary>
            public static int GAME_WINDOW_HEIGHT = 800;

            // Overall client viewport width/height sizes used in full screen mode
            public static int clientWidth;
            /// <summary>
            /// Copied from the window sizes; the split-screen layout is based on these.
            /// </summary>
            public static int clientHeight;

            // MinMax Depth level for rendering (typicaly 0.0 Min and 1.0 Max)
            public static float clientMinDepth;
            /// <summary>
            /// Taken from the device viewport, typically 0 and 1.
            /// </summary>
            public static float clientMaxDepth;

            // Overal fillmode for the rendering device. Normal calls it Solid.
            public static FillMode fillMode = FillMode.Solid;

            /// <summary>
            /// When enabled, the quad is scaled by zoomFactor in the post-process pass.
            /// </summary>
            public static bool zoomEnabled = false;
            public static float zoomFactor = 2.0f;
            public static bool HIJACK_VIEWPORT = false;
            /// <summary>
            /// Holds the full-window viewport once AutoDetectWindowAndDefaultViewport has run.
            /// </summary>
            public static Viewport defaultViewport = default(Viewport);
        }

        ///<summary>
        ///Global struct of processor settings for Indexed Based Systems
        ///</summary>
        public struct GPU_ProcessorSettings
        {
            // The size of the indexed based target by default
            public static int INDEXED_TARGET_SIZE = 256;

            // The size of the spatial based target by default
            public static int SPATIAL_TARGET_SIZE = 1024;
        }

        /// <summary>
        /// Fonts shared by the HUD; each field is null until loaded.
        /// </summary>
        public struct Fonts
        {
            public static SpriteFont Arial;
            public static SpriteFont ComicSans;
            public static SpriteFont ComicSansSmall;
        }
    }
}
