//------------------------------------------------------
// SHADERS PARAMETERS ------------------------
//------------------------------------------------------

#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion


namespace BravoRa.Stream
{
    /// <summary>
    /// Resolves shader effects and caches their named parameter handles in static fields of the
    /// nested structs. Callers then set shader values through ShaderParameters.DrawFX, UpdateFX,
    /// AIVisionFX and TerrainNormalFX instead of looking parameters up by name.
    /// </summary>
    public class ShaderParameters : FXSourceCode
    {
        /// <summary>
        /// Separate FXSourceCode instance that the four loaders fall back on when an effect field
        /// is still null, so it must exist before any loader runs.
        /// </summary>
        FXSourceCode fxSourceCode;

        /// <summary>
        /// Constructing an instance fills the static handles in all four nested structs. Those
        /// handles are shared by every instance, so a second construction reloads and overwrites
        /// them. Only the draw and update effects come from the content manager here. The AI-vision
        /// and terrain-normal effects keep whatever was assigned earlier, or are built through
        /// fxSourceCode.
        /// </summary>
        public ShaderParameters(ContentManager content)
        {
            // Both assets are assigned before the loaders run, because each loader reads
            // Parameters from the static Effect field already in place.
            DrawFX.effect = content.Load<Effect>("Content/_shaders/ElementalGPU");
            UpdateFX.effect = content.Load<Effect>("Content/_shaders/GpuCollisionPhysics");
            // Created before the loaders are called, since any of them may call into it when its
            // effect is null.
            fxSourceCode = new FXSourceCode();
            // The loaders run in this order, and the first one that fails throws out of the
            // constructor. The structs handled after it then keep whatever handles they had
            // before.
            LoadDrawParameters();
            LoadUpdateParameters();
            LoadAIVisionParameters();
            LoadTerrainNormalsParameters();
        }

        /// <summary>
        /// Fills every DrawFX handle from DrawFX.effect by name. Each key string must match the
        /// parameter name declared in the effect source, because the lookup uses the name alone.
        /// </summary>
        private void LoadDrawParameters()
        {
            // The fallback is used only when the field is null. A non-null effect, from the
            // content load or from earlier, is kept.
            if (DrawFX.effect == null)
                DrawFX.effect = fxSourceCode.LoadElementalGPUFX();
            // A null effect from either source makes the first Parameters access throw, and the
            // catch below turns that into the "missing param" exception.
            try
            {
                // DrawFX, UpdateFX and TerrainNormalFX each have ViewProj and World handles, but
                // each handle belongs to its own effect. Setting one does not change the others.
                DrawFX.ViewProj = DrawFX.effect.Parameters["ViewProj"];
                DrawFX.World = DrawFX.effect.Parameters["World"];
                // Two lights, numbered 0 and 1, each get position, ambient, diffuse and specular
                // handles. The shininess and material colour handles follow.
                DrawFX.lightPosition0 = DrawFX.effect.Parameters["lightPosition0"];
                DrawFX.lightAmbient0 = DrawFX.effect.Parameters["lightAmbient0"];
                DrawFX.lightDiffuse0 = DrawFX.effect.Parameters["lightDiffuse0"];
                DrawFX.lightSpecular0 = DrawFX.effect.Parameters["lightSpecular0"];
                DrawFX.lightPosition1 = DrawFX.effect.Parameters["lightPosition1"];
                DrawFX.lightAmbient1 = DrawFX.effect.Parameters["lightAmbient1"];
                DrawFX.lightDiffuse1 = DrawFX.effect.Parameters["lightDiffuse1"];
                DrawFX.lightSpecular1 = DrawFX.effect.Parameters["lightSpecular1"];
                DrawFX.shininess = DrawFX.effect.Parameters["shininess"];
                DrawFX.materialDiffuse = DrawFX.effect.Parameters["materialDiffuse"];
                DrawFX.materialSpecular = DrawFX.effect.Parameters["materialSpecular"];
                DrawFX.EyePosition = DrawFX.effect.Parameters["EyePostion"];
                DrawFX.particleEnergyValue = DrawFX.effect.Parameters["particleEnergyValue"];
                // Six model textures and six bump textures, numbered 1 to 6 in matching pairs.
                DrawFX.modelTexture1 = DrawFX.effect.Parameters["modelTexture1"];
                DrawFX.modelTexture2 = DrawFX.effect.Parameters["modelTexture2"];
                DrawFX.modelTexture3 = DrawFX.effect.Parameters["modelTexture3"];
                DrawFX.modelTexture4 = DrawFX.effect.Parameters["modelTexture4"];
                DrawFX.modelTexture5 = DrawFX.effect.Parameters["modelTexture5"];
                DrawFX.modelTexture6 = DrawFX.effect.Parameters["modelTexture6"];
                DrawFX.bumpTexture1 = DrawFX.effect.Parameters["bumpTexture1"];
                DrawFX.bumpTexture2 = DrawFX.effect.Parameters["bumpTexture2"];
                DrawFX.bumpTexture3 = DrawFX.effect.Parameters["bumpTexture3"];
                DrawFX.bumpTexture4 = DrawFX.effect.Parameters["bumpTexture4"];
                DrawFX.bumpTexture5 = DrawFX.effect.Parameters["bumpTexture5"];
                DrawFX.bumpTexture6 = DrawFX.effect.Parameters["bumpTexture6"];
                // Terrain inputs for drawing: height map, map size, scale factor, normal map,
                // barrier wall height, and the terrain modification range, texture and enable
                // flag.
                DrawFX.heightMapTexture = DrawFX.effect.Parameters["heightMapTexture"];
                DrawFX.terrainMapSize = DrawFX.effect.Parameters["terrainMapSize"];
                DrawFX.terrainScaleFactor = DrawFX.effect.Parameters["terrainScaleFactor"];
                DrawFX.terrainNormalMapTexture = DrawFX.effect.Parameters["terrainNormalMapTexture"];
                DrawFX.terrainBarrierWallHeight = DrawFX.effect.Parameters["terrainBarrierWallHeight"];
                DrawFX.TerrainModRange = DrawFX.effect.Parameters["TerrainModRange"];
                DrawFX.terrainModTexture = DrawFX.effect.Parameters["terrainModTexture"];
                DrawFX.terrainModEnabled = DrawFX.effect.Parameters["terrainModEnabled"];
                DrawFX.playerIsDead = DrawFX.effect.Parameters["playerIsDead"];
                DrawFX.screenSaverTime = DrawFX.effect.Parameters["screenSaverTime"];
                DrawFX.worldMinY = DrawFX.effect.Parameters["worldMinY"];
                DrawFX.worldMaxY = DrawFX.effect.Parameters["worldMaxY"];
                DrawFX.PlaneRayIntersectionPoint = DrawFX.effect.Parameters["PlaneRayIntersectionPoint"];
                // playerPosition is also resolved on the update effect, and the two handles must
                // be set separately.
                DrawFX.playerPosition = DrawFX.effect.Parameters["playerPosition"];
                DrawFX.mapSizeXScaleFactor = DrawFX.effect.Parameters["mapSizeXScaleFactor"];
                DrawFX.numberOfPlayers = DrawFX.effect.Parameters["numberOfPlayers"];
                DrawFX.scaleRange = DrawFX.effect.Parameters["scaleRange"];
                DrawFX.minimumValue = DrawFX.effect.Parameters["minimumValue"];
                DrawFX.fogStart = DrawFX.effect.Parameters["fogStart"];
                DrawFX.fogEnd = DrawFX.effect.Parameters["fogEnd"];
                DrawFX.playerIndex = DrawFX.effect.Parameters["playerIndex"];
                // CurrentPosition has a counterpart in UpdateFX under the same name, again as a
                // separate handle on a separate effect.
                DrawFX.CurrentPosition = DrawFX.effect.Parameters["CurrentPosition"];
                DrawFX.blendTexturePosition1 = DrawFX.effect.Parameters["blendTexturePosition1"];
                DrawFX.blendTexturePosition2 = DrawFX.effect.Parameters["blendTexturePosition2"];
            }
            catch
            {
                // The original exception is not attached as an inner exception. The stack trace of
                // this one shows only which loader threw, not which parameter name or null effect
                // caused it.
                throw new Exception("missing param");
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadDrawParameters, filling UpdateFX from the update effect.
        /// </summary>
        private void LoadUpdateParameters()
        {
            // Builds the physics effect through fxSourceCode only when the constructor's content
            // load left the field null.
            if (UpdateFX.effect == null)
                UpdateFX.effect = fxSourceCode.LoadGPUPhysicsFX();
            try
            {
                UpdateFX.dt = UpdateFX.effect.Parameters["dt"];
                UpdateFX.ViewProj = UpdateFX.effect.Parameters["ViewProj"];
                UpdateFX.World = UpdateFX.effect.Parameters["World"];
                UpdateFX.WorldInverseTranspose = UpdateFX.effect.Parameters["WorldInverseTranspose"];
                UpdateFX.gpuObjectScale = UpdateFX.effect.Parameters["gpuObjectScale"];
                UpdateFX.gravity = UpdateFX.effect.Parameters["gravity"];
                UpdateFX.scaleMinY = UpdateFX.effect.Parameters["scaleMinY"];
                UpdateFX.scaleRangeY = UpdateFX.effect.Parameters["scaleRangeY"];
                UpdateFX.cpScaleMinY = UpdateFX.effect.Parameters["cpScaleMinY"];
                UpdateFX.cpScaleRangeY = UpdateFX.effect.Parameters["cpScaleRangeY"];
                UpdateFX.playerPosition = UpdateFX.effect.Parameters["playerPosition"];
                UpdateFX.invSpatMapHeight = UpdateFX.effect.Parameters["invSpatMapHeight"];
                UpdateFX.invSpatMapWidth = UpdateFX.effect.Parameters["invSpatMapWidth"];
                UpdateFX.IndexedPass = UpdateFX.effect.Parameters["IndexedPass"];
                UpdateFX.normalComponent = UpdateFX.effect.Parameters["normalComponent"];
                UpdateFX.normalForce = UpdateFX.effect.Parameters["normalForce"];
                UpdateFX.mass1Velocity = UpdateFX.effect.Parameters["mass1Velocity"];
                UpdateFX.mass1CurrentPosition = UpdateFX.effect.Parameters["mass1CurrentPosition"];
                // mass here and Mass further down are looked up as two separate keys and stored in
                // two separate fields.
                UpdateFX.mass = UpdateFX.effect.Parameters["mass"];
                // Map inputs for the update effect: the location map and the terrain height and
                // normal maps.
                UpdateFX.LocationMap = UpdateFX.effect.Parameters["LocationMap"];
                UpdateFX.TerrainHeightMap = UpdateFX.effect.Parameters["TerrainHeightMap"];
                UpdateFX.TerrainNormalMap = UpdateFX.effect.Parameters["TerrainNormalMap"];
                // Per-object state handles: position, rotation, scale, mass, velocity,
                // acceleration, last position and total force, followed by the wind map and
                // radius.
                UpdateFX.CurrentPosition = UpdateFX.effect.Parameters["CurrentPosition"];
                UpdateFX.Rotation = UpdateFX.effect.Parameters["Rotation"];
                UpdateFX.Scale = UpdateFX.effect.Parameters["Scale"];
                UpdateFX.Mass = UpdateFX.effect.Parameters["Mass"];
                UpdateFX.Velocity = UpdateFX.effect.Parameters["Velocity"];
                UpdateFX.Acceleration = UpdateFX.effect.Parameters["Acceleration"];
                UpdateFX.LastPosition = UpdateFX.effect.Parameters["LastPosition"];
                UpdateFX.TotalForce = UpdateFX.effect.Parameters["TotalForce"];
                UpdateFX.WindMap = UpdateFX.effect.Parameters["WindMap"];
                UpdateFX.Radius = UpdateFX.effect.Parameters["Radius"];
                UpdateFX.Dummy = UpdateFX.effect.Parameters["Dummy"];
            }
            catch
            {
                throw new Exception("missing param");
            }
        }

        /// <summary>
        /// Fills the four AIVisionFX handles. The constructor never loads this effect from content,
        /// so unless AIVisionFX.effect was set beforehand it comes from
        /// fxSourceCode.LoadAIVisionFX.
        /// </summary>
        private void LoadAIVisionParameters()
        {
            if (AIVisionFX.effect == null)
                AIVisionFX.effect = fxSourceCode.LoadAIVisionFX();
            try
            {
                AIVisionFX.ViewProj = AIVisionFX.effect.Parameters["ViewProj"];
                AIVisionFX.inverseViewProj = AIVisionFX.effect.Parameters["inverseViewProj"];
                // This numberOfPlayers handle belongs to the AI-vision effect and is distinct from
                // DrawFX.numberOfPlayers.
                AIVisionFX.numberOfPlayers = AIVisionFX.effect.Parameters["numberOfPlayers"];
                AIVisionFX.aiVisionTexture = AIVisionFX.effect.Parameters["aiVisionTexture"];
            }
            catch
            {
                throw new Exception("missing param");
            }
        }

        /// <summary>
        /// Fills the six TerrainNormalFX handles. As with AI vision, the effect is not loaded from
        /// content in the constructor, so it falls back to fxSourceCode.LoadTerrainNormalsFX when
        /// still null.
        /// </summary>
        private void LoadTerrainNormalsParameters()
        {
            if (TerrainNormalFX.effect == null)
                TerrainNormalFX.effect = fxSourceCode.LoadTerrainNormalsFX();
            try
            {
                TerrainNormalFX.ViewProj = TerrainNormalFX.effect.Parameters["ViewProj"];
                TerrainNormalFX.World = TerrainNormalFX.effect.Parameters["World"];
                // heightMapTexture shares its name with a DrawFX handle but is bound to this
                // effect, so the two must be set separately.
                TerrainNormalFX.invMapWidth = TerrainNormalFX.effect.Parameters["invMapWidth"];
                TerrainNormalFX.terrainHeightScale = TerrainNormalFX.effect.Parameters["terrainHeightScale"];
                TerrainNormalFX.terrainScaleMinY = TerrainNormalFX.effect.Parameters["terrainScaleMinY"];
                TerrainNormalFX.heightMapTexture = TerrainNormalFX.effect.Parameters["heightMapTexture"];
            }
            catch
            {
                throw new Exception("missing param");
            }
        }

        /// <summary>
        /// Holds the AI-vision effect and its handles. Every member is static, so the struct
        /// carries no instance data and all code reads the same values. The handles stay null until
        /// LoadAIVisionParameters runs.
        /// </summary>
        public struct AIVisionFX
        {
            /// <summary>
            /// The handles are taken from this Effect's Parameters. Assigning a different Effect
            /// later without rerunning the loader leaves the handles tied to the old one.
            /// </summary>
            public static Effect effect;
            public static EffectParameter ViewProj;
            public static EffectParameter inverseViewProj;
            public static EffectParameter numberOfPlayers;
            public static EffectParameter aiVisionTexture;
        }

        /// <summary>
        /// Holds the draw effect and its handles, which LoadDrawParameters fills by name. Field
        /// order here differs from the load order, which makes no difference because each field is
        /// assigned individually.
        /// </summary>
        public struct DrawFX
        {
            public static Effect effect;
            public static EffectParameter ViewProj;
            public static EffectParameter World;
            public static EffectParameter EyePosition;
            public static EffectParameter playerIsDead;
            public static EffectParameter lightPosition0;
            public static EffectParameter lightAmbient0;
            public static EffectParameter lightDiffuse0;
            public static EffectParameter lightSpecular0;
            public static EffectParameter lightPosition1;
            public static EffectParameter lightAmbient1;
            public static EffectParameter lightDiffuse1;
            public static EffectParameter lightSpecular1;
            public static EffectParameter shininess;
            public static EffectParameter particleEnergyValue;
            public static EffectParameter materialDiffuse;
            public static EffectParameter materialSpecular;
            public static EffectParameter worldMinY;
            public static EffectParameter worldMaxY;
            public static EffectParameter screenSaverTime;
            public static EffectParameter terrainModEnabled;
            public static EffectParameter PlaneRayIntersectionPoint;
            public static EffectParameter TerrainModRange;
            public static EffectParameter playerPosition;
            public static EffectParameter terrainMapSize;
            public static EffectParameter terrainScaleFactor;
            public static EffectParameter terrainBarrierWallHeight;
            public static EffectParameter modelTexture1;
            public static EffectParameter modelTexture2;
            public static EffectParameter modelTexture3;
            public static EffectParameter modelTexture4;
            public static EffectParameter modelTexture5;
            public static EffectParameter modelTexture6;
            public static EffectParameter bumpTexture1;
            public static EffectParameter bumpTexture2;
            public static EffectParameter bumpTexture3;
            public static EffectParameter bumpTexture4;
            public static EffectParameter bumpTexture5;
            public static EffectParameter bumpTexture6;
            public static EffectParameter terrainModTexture;
            public static EffectParameter heightMapTexture;
            public static EffectParameter terrainNormalMapTexture;
            public static EffectParameter numberOfPlayers;
            public static EffectParameter scaleRange;
            public static EffectParameter minimumValue;
            public static EffectParameter mapSizeXScaleFactor;
            public static EffectParameter fogStart;
            public static EffectParameter fogEnd;
            public static EffectParameter playerIndex;
            public static EffectParameter CurrentPosition;
            public static EffectParameter blendTexturePosition1;
            public static EffectParameter blendTexturePosition2;
        }

        /// <summary>
        /// Holds the terrain-normal effect and its six handles, which LoadTerrainNormalsParameters
        /// fills.
        /// </summary>
        public struct TerrainNormalFX
        {
            public static Effect effect;
            public static EffectParameter ViewProj;
            public static EffectParameter World;
            public static EffectParameter invMapWidth;
            public static EffectParameter terrainHeightScale;
            public static EffectParameter terrainScaleMinY;
            public static EffectParameter heightMapTexture;
        }

        /// <summary>
        /// Holds the update effect and its handles, which LoadUpdateParameters fills. Like the
        /// other structs, it is static-only and shared across the program.
        /// </summary>
        public struct UpdateFX
        {
            public static Effect effect;
            public static EffectParameter dt;
            public static EffectParameter ViewProj;
            public static EffectParameter World;
            public static EffectParameter WorldInverseTranspose;
            public static EffectParameter gpuObjectScale;
            public static EffectParameter gravity;
            public static EffectParameter scaleMinY;
            public static EffectParameter scaleRangeY;
            public static EffectParameter cpScaleMinY;
            public static EffectParameter cpScaleRangeY;
            public static EffectParameter playerPosition;
            public static EffectParameter invSpatMapHeight;
            public static EffectParameter invSpatMapWidth;
            public static EffectParameter IndexedPass;
            public static EffectParameter normalComponent;
            public static EffectParameter normalForce;
            public static EffectParameter mass1Velocity;
            public static EffectParameter mass1CurrentPosition;
            public static EffectParameter mass;
            public static EffectParameter LocationMap;
            public static EffectParameter TerrainHeightMap;
            public static EffectParameter TerrainNormalMap;
            public static EffectParameter CurrentPosition;
            public static EffectParameter Rotation;
            public static EffectParameter Scale;
            public static EffectParameter Mass;
            public static EffectParameter Velocity;
            public static EffectParameter Acceleration;
            public static EffectParameter LastPosition;
            public static EffectParameter TotalForce;
            public static EffectParameter WindMap;
            public static EffectParameter Radius;
            public static EffectParameter Dummy;
        }
    }
}
