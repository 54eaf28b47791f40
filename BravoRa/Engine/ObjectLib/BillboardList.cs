/*
 * Keeps a list of billboarded objects and gathers their draw requests. It also holds one shared
 * textured quad for drawing a single billboard with the current shader. Objects are added and
 * removed by reference. Draw_Billboards asks each object in list order for one Draw and returns
 * them in that order. The constructor builds the quad and vertex declaration, so the graphics
 * device must already exist.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using BravoRa.Stream;

namespace BravoRa.Engine.ObjectLib
{
    /// <summary>
    /// This class basically keeps a list of billboarded items asking for draw time.
    /// </summary>
    public class BillboardList
    {
        //Members
        private List<GameObjects.IBillboard> billboardList;
        public Texture2D texture;
        public Texture2D bump;

        #region Billboard Members
        private VertexPositionTexture[] vertSprites = null;
        private VertexDeclaration vertexDeclSprites = null;
        private short[] indexBuffer = null;

        public BillboardList()
        {
            this.billboardList = new List<GameObjects.IBillboard>();
            this.vertexDeclSprites = new VertexDeclaration(Statics_Stream.RenderSettings.graphics.GraphicsDevice, VertexPositionTexture.VertexElements);
            // A unit square centred on the origin in the XY plane. Texture V is 1 at the bottom
            // and 0 at the top, so images appear upright.
            this.vertSprites = new VertexPositionTexture[4]
						{
							new VertexPositionTexture(new Vector3(-0.5f, -0.5f,0),new Vector2(0,1)),
							new VertexPositionTexture(new Vector3( 0.5f, -0.5f,0),new Vector2(1,1)),
							new VertexPositionTexture(new Vector3( 0.5f,  0.5f,0),new Vector2(1,0)),
							new VertexPositionTexture(new Vector3(-0.5f,  0.5f,0),new Vector2(0,0)),
						};

            // Two triangles, 0-1-2 and 2-3-0, share the diagonal from vertex 0 to vertex 2 and
            // together cover the square.
            this.indexBuffer = new short[] { 0, 1, 2, 2, 3, 0 };
        }

        #endregion

        public void Load(XmlNode objectNode, ObjectLibrary objectLibrary)
        {
        }

        /// <summary>
        /// Duplicates are kept, so an object added twice contributes two Draw entries.
        /// </summary>
        public void AddRange(List<GameObjects.IBillboard> billboard)
        {
            billboardList.AddRange(billboard);
        }

        public void Add(GameObjects.IBillboard billboard)
        {
            billboardList.Add(billboard);
        }

        public void Remove(GameObjects.IBillboard billboard)
        {
            // List.Remove drops only the first matching entry and does nothing if the object is
            // absent.
            billboardList.Remove(billboard);
        }

        public List<Draw> Draw_Billboards(ObjectLibrary objectLibrary, int playerIndex)
        {
            List<Draw> theReturnList = new List<Draw>();
            for (int i = 0; i < billboardList.Count; i++)
            {
                theReturnList.Add(billboardList[i].Draw_Billboards(objectLibrary, playerIndex));
            }
            return theReturnList;
        }

        private void DrawBillboard(float width, float height)
        {
            GraphicsDevice device = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            device.VertexDeclaration = vertexDeclSprites;
            ShaderParameters.DrawFX.effect.Begin();
            // Draws the quad once for each pass of whatever technique is current on the shared
            // effect.
            foreach (EffectPass pass in ShaderParameters.DrawFX.effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertSprites, 0, 4, indexBuffer, 0, 2);
                pass.End();
            }
            ShaderParameters.DrawFX.effect.End();
        }
    }
}
