/*
 * Draws one prepared model or instance set through the shared graphics device, choosing a routine
 * by the drawMethod value. A caller fills the public properties (model, textures, matrix,
 * technique, and for instanced kinds the vertex declaration, instance array and buffer) and then
 * calls DoDraw. DoDraw dispatches to one Draw* method, which sets effect parameters or binds the
 * instance stream on stream 1. That method then calls a mesh walker that issues indexed draws for
 * each mesh part and effect pass. After dispatch, DoDraw restores the stream state so later draws
 * are not treated as instanced.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xclna.Xna.Animation;

namespace BravoRa.Stream
{
    /// <summary>
    /// Holds one drawable's state. DoDraw reads it as it stands at the time of the call, so
    /// properties can be changed between frames without rebuilding the object.
    /// </summary>
    public class Draw
    {
        private Model _model = null;
        private ModelAnimator _animator;
        private Matrix _matrix;
        private List<Texture2D> _textureList;
        private Matrix _initialTransform;
        private VertexBuffer _vertexBuffer;
        private VertexDeclaration _vertexDeclaration;
        /// <summary>
        /// Holds per-instance records. Every instanced path takes its instance count from this
        /// array's Length, so it must be set and non-null before DoDraw for those kinds.
        /// </summary>
        private VertexFogBinormalTangentDepth[] _instanceDataFBTD;
        private Enums_Stream.DrawMethod _drawMethod;
        /// <summary>
        /// Names the effect technique that every walker selects on each part's effect, looked up by
        /// name on every draw.
        /// </summary>
        private string _technique;
        /// <summary>
        /// Holds the device captured once in the constructor from Statics_Stream.RenderSettings;
        /// every draw in this object goes to that device.
        /// </summary>
        GraphicsDevice gd;

        /// <summary>
        /// Lays out stream 0 as position (12 bytes), normal (12) and one texture coordinate (8),
        /// which gives 32 bytes per vertex. Stream 1 carries four Vector4 values tagged as texture
        /// coordinates 1 to 4, at offsets 0, 16, 32 and 48, so each instance takes 64 bytes.
        /// </summary>
        public VertexElement[] FBTDElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 3 * sizeof(float), VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 6 * sizeof(float), VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(1, 0, VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 1),
            new VertexElement(1, 4 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 2),
            new VertexElement(1, 8 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 3),
            new VertexElement(1, 12 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 4)
        };

        /// <summary>
        /// Matches FBTDElements but adds skinning data to stream 0. BlendIndices, as four bytes,
        /// sit at offset 32, and BlendWeight, as a packed color, sits at offset 36, so a vertex
        /// spans 40 bytes. Stream 1 keeps the same 64-byte instance layout.
        /// </summary>
        public VertexElement[] InstAnimElements = new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
                new VertexElement(0, 3 * sizeof(float), VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),
                new VertexElement(0, 6 * sizeof(float), VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(0, 8 * sizeof(float), VertexElementFormat.Byte4, VertexElementMethod.Default, VertexElementUsage.BlendIndices, 0),
                new VertexElement(0, 9 * sizeof(float), VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.BlendWeight, 0),
                new VertexElement(1, 0, VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate,1),
                new VertexElement(1, 4 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate,2),
                new VertexElement(1, 8 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate,3),
                new VertexElement(1, 12 * sizeof(float), VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate,4)
            };


        public Model model
        {
            get { return _model; }
            set { _model = value; }
        }
        public ModelAnimator animator
        {
            get { return _animator; }
            set { _animator = value; }
        }
        public Matrix matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }
        /// <summary>
        /// Holds textures by position. Index 0 is sent as modelTexture1 and index 1 as
        /// bumpTexture1, so most draw kinds need at least two entries; billboards need one, and
        /// shields need none.
        /// </summary>
        public List<Texture2D> textureList
        {
            get { return _textureList; }
            set { _textureList = value; }
        }
        public Matrix initialTransform
        {
            get { return _initialTransform; }
            set { _initialTransform = value; }
        }
        public VertexBuffer vertexBuffer
        {
            get { return _vertexBuffer; }
            set { _vertexBuffer = value; }
        }
        public VertexDeclaration vertexDeclaration
        {
            get { return _vertexDeclaration; }
            set { _vertexDeclaration = value; }
        }
        /// <summary>
        /// Supplies the instance count for every instanced path through its Length. Only
        /// DrawTerrain also copies its contents into vertexBuffer.
        /// </summary>
        public VertexFogBinormalTangentDepth[] instanceDataFBTD
        {
            get { return _instanceDataFBTD; }
            set { _instanceDataFBTD = value; }
        }
        public Enums_Stream.DrawMethod drawMethod
        {
            get { return _drawMethod; }
            set { _drawMethod = value; }
        }
        public string technique
        {
            get { return _technique; }
            set { _technique = value; }
        }

        /// <summary>
        /// Starts with an empty texture list and an identity initial transform. drawMethod keeps
        /// its default enum value until it is set.
        /// </summary>
        public Draw()
        {
            _textureList = new List<Texture2D>();
            _initialTransform = Matrix.Identity;
            gd = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
        }
        /// <summary>
        /// Does the same setup as the parameterless constructor and also fixes the draw kind and
        /// technique name in one step.
        /// </summary>
        public Draw(Enums_Stream.DrawMethod method, string drawTechnique)
        {
            _textureList = new List<Texture2D>();
            _initialTransform = Matrix.Identity;
            gd = Statics_Stream.RenderSettings.graphics.GraphicsDevice;
            drawMethod = method;
            technique = drawTechnique;
        }

        /// <summary>
        /// Chooses one routine per draw kind. A value with no case draws nothing but still runs the
        /// stream reset below.
        /// </summary>
        public void DoDraw()
        {
            switch (drawMethod)
            {
                case Enums_Stream.DrawMethod.Terrain_Draw:
                    DrawTerrain();
                    break;
                case Enums_Stream.DrawMethod.BasicGameObject_Draw:
                    DrawBasicGO();
                    break;
                case Enums_Stream.DrawMethod.PropList_Draw:
                    DrawPropList();
                    break;
                case Enums_Stream.DrawMethod.PropListAnimated_Draw:
                    DrawAnimatedPropList();
                    break;
                case Enums_Stream.DrawMethod.BillBoards_Draw:
                    DrawBillBoards();
                    break;
                case Enums_Stream.DrawMethod.GPUObjectList_Draw:
                    DrawGPUObjectList();
                    break;
                case Enums_Stream.DrawMethod.Shield_Draw:
                    DrawShield();
                    break;
                case Enums_Stream.DrawMethod.Animated_Draw:
                    DrawAnimation();
                    break;
            }
            // An instanced draw leaves stream 0 repeating and stream 1 bound; both are put back so
            // the next ordinary draw reads one vertex stream once.
            gd.Vertices[0].SetFrequency(1);
            // Unbinding stream 1 with a null source also leaves the per-instance buffer free for
            // the next instanced call to rebind.
            gd.Vertices[1].SetSource(null, 0, 0);

        }
      
        /// <summary>
        /// Copies the instance data to the GPU on every call, unlike the other instanced kinds,
        /// which take vertexBuffer as the caller supplied it.
        /// </summary>
        private void DrawTerrain()
        {
            // The buffer is rebuilt from instanceDataFBTD on every call, so edits to that array
            // show up on the next frame; the one it replaces is released. The array must be non-null.
            if (vertexBuffer != null)
                vertexBuffer.Dispose();
            // Sizes the buffer in elements of VertexFogBinormalTangentDepth, one per instance. A
            // zero-length array would give a zero-element buffer.
            vertexBuffer = new VertexBuffer(gd, typeof(VertexFogBinormalTangentDepth), instanceDataFBTD.Length, BufferUsage.WriteOnly);
            vertexBuffer.SetData(instanceDataFBTD);

            // Sets the declaration before the stride lookup on the line after next, because that
            // lookup reads the device's current declaration.
            gd.VertexDeclaration = vertexDeclaration;

            // Apply instance data.
            gd.Vertices[0].SetFrequencyOfIndexData(instanceDataFBTD.Length);

            // Takes the stride of stream 1 from the declaration. If the declaration is built from
            // FBTDElements, that is 64 bytes, so instance k starts at byte 64·k.
            gd.Vertices[1].SetSource(vertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(1));

            // Makes stream 1 advance one element per instance instead of per vertex, so every
            // vertex of a copy sees the same instance record.
            gd.Vertices[1].SetFrequencyOfInstanceData(1);
            
            InstancedTriStrips();
        }
        /// <summary>
        /// Draws a single non-instanced object at matrix with two textures through TriStrips.
        /// </summary>
        private void DrawBasicGO()
        {
            ShaderParameters.DrawFX.World.SetValue(matrix);
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(textureList[1]);

            TriStrips();
        }
        /// <summary>
        /// Binds vertexBuffer as given and takes the count from instanceDataFBTD.Length, so the
        /// caller must keep that buffer and the array the same length.
        /// </summary>
        private void DrawPropList()
        {
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(textureList[1]);

            gd.VertexDeclaration = vertexDeclaration;

            // Apply instance data.
            gd.Vertices[0].SetFrequencyOfIndexData(instanceDataFBTD.Length);

            gd.Vertices[1].SetSource(vertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(1));

            gd.Vertices[1].SetFrequencyOfInstanceData(1);

            InstancedTriStrips();
        }
        /// <summary>
        /// Binds the instance stream the same way as DrawPropList, then skins the shared model and
        /// draws it once per instance through InstancedAnimation.
        /// </summary>
        private void DrawAnimatedPropList()
        {
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(textureList[1]);
            
            gd.VertexDeclaration = vertexDeclaration;

            // Apply instance data.
            gd.Vertices[0].SetFrequencyOfIndexData(instanceDataFBTD.Length);

            gd.Vertices[1].SetSource(vertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(1));

            gd.Vertices[1].SetFrequencyOfInstanceData(1);
            // Sets the world matrix before Update, so the palette and pose computed on the next
            // line use this frame's placement.
            animator.world = matrix;
            animator.Update();

            InstancedAnimation();
        }
        /// <summary>
        /// Also sets a combined view-projection, so billboard shaders get it without a separate
        /// call; only the first texture is used.
        /// </summary>
        private void DrawBillBoards()
        {
            ShaderParameters.DrawFX.World.SetValue(matrix);
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            // Multiplies view by projection in that order, which XNA's row-vector matrices need
            // for world·view·projection to hold.
            ShaderParameters.DrawFX.ViewProj.SetValue(Statics_Stream.RenderSettings.matrixView * Statics_Stream.RenderSettings.matrixProjection);
            TriStrips();
        }
        /// <summary>
        /// Follows the same steps as DrawPropList; only the enum value differs.
        /// </summary>
        private void DrawGPUObjectList()
        {
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(textureList[1]);

            gd.VertexDeclaration = vertexDeclaration;

            // Apply instance data.
            gd.Vertices[0].SetFrequencyOfIndexData(instanceDataFBTD.Length);

            gd.Vertices[1].SetSource(vertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(1));

            gd.Vertices[1].SetFrequencyOfInstanceData(1);
            InstancedTriStrips();
        }
        /// <summary>
        /// Sets only the world matrix, so the shield's effect keeps whatever textures it already
        /// holds.
        /// </summary>
        private void DrawShield()
        {
            ShaderParameters.DrawFX.World.SetValue(matrix);
            TriStrips();
        }
        /// <summary>
        /// Runs the non-instanced skinned path: it sets the world matrix and textures, advances the
        /// animator, then draws every mesh through Animation.
        /// </summary>
        private void DrawAnimation()
        {
            ShaderParameters.DrawFX.World.SetValue(matrix);
            ShaderParameters.DrawFX.modelTexture1.SetValue(textureList[0]);
            ShaderParameters.DrawFX.bumpTexture1.SetValue(textureList[1]);
            animator.world = matrix;
            animator.Update();
            Animation();
        }

        /// <summary>
        /// Draws each part as a triangle list, using the part's own declaration, stream offset,
        /// stride and stored PrimitiveCount.
        /// </summary>
        private void TriList()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                gd.Indices = mesh.IndexBuffer;
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    gd.VertexDeclaration = meshPart.VertexDeclaration;
                    gd.Vertices[0].SetSource(mesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);

                    // Selects the technique on the part's effect before Begin. Effects shared
                    // between parts are simply set again.
                    meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques[technique];
                    meshPart.Effect.Begin();
                    for (int i = 0; i < meshPart.Effect.CurrentTechnique.Passes.Count; i++)
                    {
                        EffectPass pass = meshPart.Effect.CurrentTechnique.Passes[i];
                        pass.Begin();
                        gd.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.BaseVertex, 0, meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);
                        pass.End();
                    }
                    meshPart.Effect.End();
                }
            }

        }
        /// <summary>
        /// Draws every part as a triangle strip. The triangle count is computed from index
        /// positions rather than taken from PrimitiveCount.
        /// </summary>
        private void TriStrips()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                gd.Indices = mesh.IndexBuffer;
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques[technique];
                    gd.VertexDeclaration = meshPart.VertexDeclaration;
                    gd.Vertices[0].SetSource(mesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);
                    int primCount;
                    // Measures the buffer in indices: bytes divided by 2 for 16-bit indices and by
                    // 4 for 32-bit ones, so a 16-bit buffer of 200 bytes holds 100 indices.
                    if (mesh.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
                        primCount = mesh.IndexBuffer.SizeInBytes / sizeof(short);
                    else
                        primCount = mesh.IndexBuffer.SizeInBytes / sizeof(int);
                    // A strip of n indices yields n - 2 triangles, and n here is this part's own
                    // indices: from its StartIndex to the next part's, or to the end of the buffer.
                    // For example, one part over a 16-bit buffer of 200 bytes holds 100 indices,
                    // which gives 98 triangles.
                    int next = mesh.MeshParts.IndexOf(meshPart) + 1;
                    // For two parts starting at indices 0 and 60 in a 100-index buffer, the first
                    // part draws 60 − 0 − 2 = 58 triangles and the second draws 100 − 60 − 2 = 38.
                    primCount = (next < mesh.MeshParts.Count ? mesh.MeshParts[next].StartIndex : primCount) - meshPart.StartIndex - 2;
                    meshPart.Effect.Begin();
                    foreach (EffectPass pass in meshPart.Effect.CurrentTechnique.Passes)
                    {
                        pass.Begin();
                        gd.DrawIndexedPrimitives(PrimitiveType.TriangleStrip, meshPart.BaseVertex, 0, meshPart.NumVertices, meshPart.StartIndex, primCount);
                        pass.End();
                    }

                    meshPart.Effect.End();
                }
            }
        }
        /// <summary>
        /// Binds stream 0 once per mesh at offset 0, using the stride from the device's current
        /// declaration rather than each part's, so that declaration must already be set and match
        /// the model's vertices.
        /// </summary>
        private void InstancedTriList()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                gd.Indices = mesh.IndexBuffer;
                // Leaves stream 1 and its frequency as the caller set them, so the instance data
                // stays bound for every part.
                gd.Vertices[0].SetSource(mesh.VertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(0));

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques[technique];
                    meshPart.Effect.Begin();
                    for (int i = 0; i < meshPart.Effect.CurrentTechnique.Passes.Count; i++)
                    {
                        EffectPass pass = meshPart.Effect.CurrentTechnique.Passes[i];
                        pass.Begin();
                        gd.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.BaseVertex, 0, meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);
                        pass.End();
                    }
                    meshPart.Effect.End();
                }
            }

        }
        /// <summary>
        /// Serves every instanced kind except animated props. It relies on the declaration, stream
        /// 1 and the frequencies already set by the calling Draw* method.
        /// </summary>
        private void InstancedTriStrips()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                gd.Indices = mesh.IndexBuffer;
                int primCount;

                if (mesh.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
                    primCount = mesh.IndexBuffer.SizeInBytes / sizeof(short);
                else
                    primCount = mesh.IndexBuffer.SizeInBytes / sizeof(int);
                // As in TriStrips, each part's triangle count covers its own indices, up to the
                // next part's StartIndex or the end of the buffer. One part over a 32-bit buffer
                // of 400 bytes holds 100 indices and draws 98 strip triangles.
                primCount -= 2;
                // Binds the vertex stream once per mesh at offset 0 with the declaration's
                // stream-0 stride, such as 32 bytes for FBTDElements.
                gd.Vertices[0].SetSource(mesh.VertexBuffer, 0, gd.VertexDeclaration.GetVertexStrideSize(0));
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    int next = mesh.MeshParts.IndexOf(meshPart) + 1;
                    // Subtracts the 2 at either end: for a 100-index buffer with parts starting at
                    // 0 and 60, part 0 gets 60 − 2 − 0 = 58 and part 1 gets 98 − 60 = 38.
                    int partPrimCount = (next < mesh.MeshParts.Count ? mesh.MeshParts[next].StartIndex - 2 : primCount) - meshPart.StartIndex;
                    meshPart.Effect.CurrentTechnique = meshPart.Effect.Techniques[technique];
                    meshPart.Effect.Begin();
                    for (int i = 0; i < meshPart.Effect.CurrentTechnique.Passes.Count; i++)
                    {
                        EffectPass pass = meshPart.Effect.CurrentTechnique.Passes[i];
                        pass.Begin();
                        // Applies the global fill mode inside each pass, after pass.Begin, so it
                        // takes effect for this draw call.
                        gd.RenderState.FillMode = Statics_Stream.RenderSettings.fillMode;
                        gd.DrawIndexedPrimitives(PrimitiveType.TriangleStrip, meshPart.BaseVertex, 0, meshPart.NumVertices, meshPart.StartIndex, partPrimCount);
                        pass.End();
                    }
                    meshPart.Effect.End();
                }
            }
        }
        /// <summary>
        /// Draws a model through the animator's per-effect parameters. The loop runs over
        /// animator.numMeshes, which must not exceed model.Meshes.Count.
        /// </summary>
        private void Animation()
        {
            try
            {
                // Counts effects across all meshes in order, so it indexes the animator's flat
                // parameter arrays and not per-mesh ones.
                int effectIndex = 0;

                for (int meshIndex = 0; meshIndex < animator.numMeshes; ++meshIndex)
                {
                    // Cache the mesh and the index of its effect
                    ModelMesh mesh = model.Meshes[meshIndex];
                    // Keeps the index of this mesh's first effect, because effectIndex moves past
                    // the mesh in the loops below while the part loop needs the starting point.
                    int modelEffectIndex = effectIndex;

                    // Takes the skinned path when the mesh has a palette and its first effect has
                    // a palette parameter. That effect gets the plain world matrix and the bones,
                    // while the other branch folds the parent bone's pose into the world.
                    if (animator.palette[meshIndex] != null && animator.matrixPaletteParams[effectIndex] != null)
                        foreach (Effect effect in mesh.Effects)
                        {
                            // Set the world matrix for each part of the meshes
                            animator.worldParams[effectIndex].SetValue(matrix);

                            // Set the effect parameter for mesh's pose bones
                            animator.matrixPaletteParams[effectIndex].SetValue(
                                animator.palette[meshIndex]);

                            // Advances once per effect in either branch, so the next mesh starts
                            // at the right slot.
                            ++effectIndex;
                        }
                    else
                        foreach (Effect effect in mesh.Effects)
                        {
                            // Set the world matrix for each part of the mesh
                            animator.worldParams[effectIndex].SetValue(animator.pose[mesh.ParentBone.Index]*matrix);
                            ++effectIndex;
                        }

                    // Get the part count
                    int numMeshParts = mesh.MeshParts.Count;

                    // Set the index buffer
                    gd.Indices = mesh.IndexBuffer;
                    
                    // Loop through the parts of each mesh

                    for (int meshPartIndex = 0; meshPartIndex < numMeshParts; ++meshPartIndex)
                    {
                        // Pairs part i with effect modelEffectIndex + i, which assumes one effect
                        // per part in the same order as mesh.Effects.
                        ModelMeshPart part = mesh.MeshParts[meshPartIndex];

                        // Skip this iteration if this part is not rendered
                        if (part.NumVertices == 0 || part.PrimitiveCount == 0)
                            continue;

                        // Get the effect for this part
                        Effect effect = animator.modelEffects[modelEffectIndex + meshPartIndex];

                        // Set the current technique
                        effect.CurrentTechnique = effect.Techniques[technique];

                        // Takes the declaration and stride from each part, since parts of one mesh
                        // can use different vertex formats.
                        gd.VertexDeclaration = part.VertexDeclaration;

                        // Offsets the stream by StreamOffset, and DrawIndexedPrimitives adds
                        // BaseVertex on top.
                        gd.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);

                        effect.Begin();

                        EffectPassCollection passes = effect.CurrentTechnique.Passes;

                        int passCount = passes.Count;

                        // Loop through effect passes and draw each one
                        for (int passIndex = 0; passIndex < passCount; ++passIndex)
                        {
                            EffectPass pass = passes[passIndex];
                            pass.Begin();
                            gd.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                            pass.End();
                        }

                        effect.End();

                    }

                }
            }
            catch (NullReferenceException)
            {
                // Replaces a null reference anywhere in the draw with this exception. The original
                // exception is not attached as its inner exception.
                throw new InvalidOperationException(
                    "The effects on the model for a ModelAnimator were changed without calling ModelAnimator.InitializeEffectParams().");
            }
            catch (InvalidCastException)
            {
                // Raises a new InvalidCastException with an explanatory message, again without the
                // original as its inner exception.
                throw new InvalidCastException(
                    "ModelAnimator has thrown an InvalidCastException.  This is likely because the model uses too many bones for the matrix palette.  The default palette size is 56 for windows and 40 for Xbox.");
            }
        }
        /// <summary>
        /// Mirrors Animation but keeps the declaration and stream 1 set by DrawAnimatedPropList, so
        /// every part is drawn once per instance.
        /// </summary>
        private void InstancedAnimation()
        {
            try
            {
                int effectIndex = 0;

                for (int meshIndex = 0; meshIndex < animator.numMeshes; ++meshIndex)
                {
                    // Cache the mesh and the index of its effect
                    ModelMesh mesh = model.Meshes[meshIndex];
                    // Marks where this mesh's effects begin in animator.modelEffects, as in
                    // Animation.
                    int modelEffectIndex = effectIndex;

                    // Picks the skinned or rigid parameter branch exactly as Animation does. Only
                    // the first effect of the mesh is checked for a palette parameter.
                    if (animator.palette[meshIndex] != null && animator.matrixPaletteParams[effectIndex] != null) 
                    foreach (Effect effect in mesh.Effects)
                    {
                        // Set the world matrix for each part of the meshes
                        animator.worldParams[effectIndex].SetValue(matrix);

                        // Set the effect parameter for mesh's pose bones
                        animator.matrixPaletteParams[effectIndex].SetValue(
                            animator.palette[meshIndex]);

                        ++effectIndex;
                    }
                else
                    foreach (Effect effect in mesh.Effects)
                    {
                        // Set the world matrix for each part of the mesh
                        animator.worldParams[effectIndex].SetValue(
                            animator.pose[mesh.ParentBone.Index] * matrix);
                        ++effectIndex;
                    }

                    // Get the part count
                    int numMeshParts = mesh.MeshParts.Count;

                    // Set the index buffer
                    gd.Indices = mesh.IndexBuffer;

                    // Loop through the parts of each mesh

                    for (int meshPartIndex = 0; meshPartIndex < numMeshParts; ++meshPartIndex)
                    {
                        ModelMeshPart part = mesh.MeshParts[meshPartIndex];

                        // Skip this iteration if this part is not rendered
                        if (part.NumVertices == 0 || part.PrimitiveCount == 0)
                            continue;

                        // Get the effect for this part
                        Effect effect = animator.modelEffects[modelEffectIndex + meshPartIndex];

                        // Set the current technique
                        effect.CurrentTechnique = effect.Techniques[technique];

                        // Uses the stream-0 stride of the current declaration, such as 40 bytes
                        // for InstAnimElements, instead of part.VertexStride, so the model's
                        // vertices must match that layout.
                        gd.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset,
                                                       gd.VertexDeclaration.GetVertexStrideSize(0));

                        effect.Begin();

                        EffectPassCollection passes = effect.CurrentTechnique.Passes;

                        int passCount = passes.Count;

                        // Loop through effect passes and draw each one
                        for (int passIndex = 0; passIndex < passCount; ++passIndex)
                        {
                            EffectPass pass = passes[passIndex];
                            pass.Begin();
                            // Draws the part's triangle list, and the device repeats it for the
                            // instance count set on stream 0.
                            gd.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.BaseVertex,
                                                                   0, part.NumVertices, part.StartIndex,
                                                                   part.PrimitiveCount);
                            pass.End();
                        }

                        effect.End();

                    }

                }
            }
            catch (NullReferenceException)
            {
                // Wraps a null reference the same way as Animation, so both skinned paths report
                // the same error to callers.
                throw new InvalidOperationException(
                    "The effects on the model for a ModelAnimator were changed without calling ModelAnimator.InitializeEffectParams().");
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException(
                    "ModelAnimator has thrown an InvalidCastException.  This is likely because the model uses too many bones for the matrix palette.  The default palette size is 56 for windows and 40 for Xbox.");
            }
        }
    }
}
