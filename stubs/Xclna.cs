// Stand-in for the XNA Animation Component Library's ModelAnimator (Xclna.Xna.Animation).
// Not the real library: it holds the fields the renderer's Draw reads; Update computes the bone pose
// from the model's bone transforms (there are no animations to play).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xclna.Xna.Animation
{
    public class ModelAnimator
    {
        public Matrix world = Matrix.Identity;
        public int numMeshes;
        public Matrix[][] palette;
        public EffectParameter[] matrixPaletteParams, worldParams;
        public Matrix[] pose;
        public Effect[] modelEffects;
        readonly Model model;

        public ModelAnimator(Model model)
        {
            this.model = model;
            numMeshes = model.Meshes.Count;
            palette = new Matrix[numMeshes][];
            pose = new Matrix[model.Bones.Count];
            System.Collections.Generic.List<Effect> effects = new System.Collections.Generic.List<Effect>();
            foreach (ModelMesh mesh in model.Meshes) foreach (ModelMeshPart part in mesh.MeshParts) effects.Add(part.Effect);
            modelEffects = effects.ToArray();
            matrixPaletteParams = new EffectParameter[modelEffects.Length];
            worldParams = new EffectParameter[modelEffects.Length];
            for (int i = 0; i < modelEffects.Length; i++)
                if (modelEffects[i] != null) { matrixPaletteParams[i] = modelEffects[i].Parameters["MatrixPalette"]; worldParams[i] = modelEffects[i].Parameters["World"]; }
            Update();
        }

        public void Update() { model.CopyAbsoluteBoneTransformsTo(pose); }
    }
}
