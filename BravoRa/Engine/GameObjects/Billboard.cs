/*
 * Keeps a textured quad's position and size and gives the draw module a matrix built from them.
 * Load must run before Draw_Billboards, because the draw module is only created in Load; the
 * constructor ignores its loader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Stream;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;

namespace BravoRa.Engine.GameObjects
{
    /// <summary>
    /// A textured quad at a point, such as a puff of smoke.
    /// </summary>
    public class Billboard : IBillboard
    {
        private Draw draw;
        private Vector3 position;
        private int width;
        private int height;

        public Billboard(Load billboardLoader)
        {
        }

        public void Load(Vector3 billboardPosition, Vector3 billboardNormal, int billboardWidth, int billboardHeight, Texture2D texture)
        {
            position = billboardPosition;
            width = billboardWidth;
            height = billboardHeight;
            draw = new Draw(Enums_Stream.DrawMethod.BillBoards_Draw, "ParticleShaderMain");
            draw.model = Statics_Engine.SystemSettings.content.Load<Model>("Content/_models/billboard");
            // Every mesh part is switched to the shared DrawFX effect, so the model is drawn
            // through the named shader instead of its own effect.
            foreach (ModelMesh mesh in draw.model.Meshes)
            {
                for (int i = 0; i < mesh.MeshParts.Count; i++)
                {
                    mesh.MeshParts[i].Effect = ShaderParameters.DrawFX.effect;
                }
            }
            draw.textureList.Add(texture);
        }

        /// <summary>
        /// Only the position is stored here; the matrix is rebuilt from it on the next
        /// Draw_Billboards call.
        /// </summary>
        public void SetPosition(Vector3 billboardPosition)
        {
            position = billboardPosition;
        }

        public Draw Draw_Billboards(ObjectLibrary objectLibrary, int playerIndex)
        {
            // The model is scaled to width by height in X and Y, then moved to position. For
            // example, width 32 and height 16 at (10,0,5) stretch X by 32 and Y by 16 before the
            // translation.
            draw.matrix = Matrix.CreateScale(width, height, 1) * Matrix.CreateTranslation(position);
            return draw;
        }
    }
}
