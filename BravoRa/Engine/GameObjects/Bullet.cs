/*
 * Models a fired elemental projectile whose physics lives in its shared mass object. The
 * constructor sets particle-type defaults. Load then reads the model, scale, mass and flags from
 * the loader's XML node and prepares a second Draw for the bounding sphere. PrepAttack aims and
 * launches the bullet: it sets the owner, position, force, thermal energy, and the per-element
 * mass and textures. Collision handlers push forces into the mass, and Draw supplies the world
 * transform for rendering.
 */
using System;

using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Diagnostics;

using BravoRa.Stream;
using static BravoRa.Stream.ShaderParameters;

using BravoRa.Engine.Physics;
using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;

namespace BravoRa.Engine.GameObjects
{
    public class Bullet : GameObject
    {
        public Enums_Engine.BulletType bulletType;

        /// <summary>
        /// PrepAttack replaces this with a freshly started stopwatch, so its elapsed time counts
        /// from firing rather than from construction.
        /// </summary>
        public Stopwatch dissipationTimer = new Stopwatch();

        public int hasCollided = -1;
        public Stopwatch hasCollidedTimer = new Stopwatch();

        public int ownerID = -1;

        public bool hurtOwner;
        private Stopwatch hurtOwnerTimer = new Stopwatch();

        private float waveRadius;

        public Bullet(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.PARTICLE;
            mass.gameObjectPointer = this;

            mass.objectHeight = mass.boundingVolume.radius;
            mass.isMoving = true;
            mass.energy = 1.0f;

            waveRadius = 1;

            hasCollided = -1;

            hurtOwner = false;
            hurtOwnerTimer = Stopwatch.StartNew();
            collisionWithPlayerResponse = Enums_Engine.CollisionResponses.HEALTHLOSS;

            // bulletType is still unassigned here, so this switch sees the field's default value.
            // PrepAttack later sets the real type and chooses the mass again.
            switch (this.bulletType)
            {
                case Enums_Engine.BulletType.Earth:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Earth.EARTH_MASS;
                        mass.COR = Statics_Engine.ParticleSettings.Earth.EARTH_COLD_COR;
                        mass.dynamicFrictionCoefficient = Statics_Engine.ParticleSettings.Earth.EARTH_COLD_FRICTION;
                        break;
                    }
                case Enums_Engine.BulletType.Water:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Water.WATER_MASS;
                        mass.COR = Statics_Engine.ParticleSettings.Water.WATER_COLD_COR;
                        mass.dynamicFrictionCoefficient = Statics_Engine.ParticleSettings.Water.WATER_COLD_FRICTION;
                        break;
                    }
                case Enums_Engine.BulletType.Air:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Wind.WIND_MASS;
                        mass.COR = Statics_Engine.ParticleSettings.Wind.WIND_COLD_COR;
                        mass.dynamicFrictionCoefficient = Statics_Engine.ParticleSettings.Wind.WIND_COLD_FRICTION;

                        break;

                    }

            }
        }

        /// <summary>
        /// Returns false only when LoadModel fails. If the name, maxScale, mass, isCollectable or
        /// isKey attribute is missing, the indexer returns null and .Value throws. Malformed text
        /// makes the Parse calls throw.
        /// </summary>
        public override bool Load(ObjectLibrary objectLibrary)
        {
            bool returnValue = LoadModel(load.node);
            if (!returnValue)
            { return false; }
            draw.drawMethod = Stream.Enums_Stream.DrawMethod.BasicGameObject_Draw;
            // drawBoundingVolume draws the same model with its own technique, textures and matrix.
            drawBoundingVolume = new Draw(draw.drawMethod, draw.technique);
            drawBoundingVolume.model = draw.model;
            draw.technique = "BasicLightingShaderMain";
            drawBoundingVolume.technique = "ShieldShaderMain";

            objectModelName = load.node.Attributes["name"].Value;

            // These textures go only to the bounding-volume draw. The bullet's own textures are
            // added per element in PrepAttack.
            drawBoundingVolume.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare"));
            drawBoundingVolume.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Wind"));

            // maxScale is one number applied to all three axes, so 0.5 gives Vector3(0.5, 0.5,
            // 0.5).
            mass.scale = new Vector3(float.Parse(load.node.Attributes["maxScale"].Value));
            // The XML mass replaces the constructor's value, and is itself replaced by the
            // per-element mass whenever PrepAttack runs afterwards.
            mass.mass = float.Parse(load.node.Attributes["mass"].Value);
            mass.isMoving = false;

            isCollectable = bool.Parse(load.node.Attributes["isCollectable"].Value);
            isKey = bool.Parse(load.node.Attributes["isKey"].Value);

            // For key bullets, the HEALTHLOSS response set in the constructor is swapped for
            // HEALTHBONUS.
            if (isKey == true)
            {
                collisionWithPlayerResponse = Enums_Engine.CollisionResponses.HEALTHBONUS;
            }

            return true;
        }

        public void PrepAttack(int playerID, Enums_Engine.BulletType type, Vector3 initialPosition, Vector3 direction, int particleMassValue, int particleThermalValue)
        {
            bulletType = type;

            ownerID = playerID;

            // Normalizing here means the start offsets and launch force below ignore the length of
            // the caller's vector. A zero vector would produce NaN components.
            direction.Normalize();

            mass.normalVector = direction;
            // Both points lie on the aim line: one at PARTICLE_START_DISTANCE from the shooter and
            // one 10 units farther out. lastPosition is then reset to the shooter's own position.
            mass.SetPosition(initialPosition + Statics_Engine.PlayerSettings.PARTICLE_START_DISTANCE * direction, initialPosition + (Statics_Engine.PlayerSettings.PARTICLE_START_DISTANCE + 10) * direction);
            mass.lastPosition = initialPosition;
            // The collision sphere is rebuilt around the new position with a fixed radius of 2,
            // whatever the model's scale.
            mass.boundingVolume = new BoundingVolume( new BoundingSphere(mass.currentPosition, 2)); 

            mass.AddForce(direction * Statics_Engine.PlayerSettings.DIRECT_ATTACK_FORCE);

            // Maps the thermal value linearly onto energy: 0 gives -1, 75 gives +1, and 37 gives
            // (74 - 75) / 75 ≈ -0.013. Because the value is an int, 2t - 75 is odd and never zero,
            // so the check below always sets isChanging.
            mass.energy = ((particleThermalValue * 2f) - 75) / 75;

            if (mass.energy != 0)
            {
                mass.isChanging = true;
            }

            // Each element appends four textures in the pattern base, bump, base, bump. The pair
            // with the cold-named texture comes first at indices 0-1, and the hot-named pair
            // follows at 2-3.
            switch (type)
            {
                case Enums_Engine.BulletType.Air:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Wind.WIND_MASS;

                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/AirParticleCold"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/AirParticleCold_bump"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/AirParticleFire"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/AirParticleFire_bump"));
                        break;
                    }
                case Enums_Engine.BulletType.Earth:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Earth.EARTH_MASS;

                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/EarthParticleFrozen"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/EarthParticleFrozen_bump"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/EarthParticleLava"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/EarthParticleLava_bump"));
                        break;
                    }
                case Enums_Engine.BulletType.Water:
                    {
                        mass.mass = Statics_Engine.ParticleSettings.Water.WATER_MASS;

                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/WaterParticleIce"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/WaterParticleIce_bump"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/WaterParticleBoiling"));
                        draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/WaterParticleBoiling_bump"));
                        break;
                    }
            }

            dissipationTimer = new Stopwatch();
            dissipationTimer.Start();
        }

        public override void Update(ref ObjectLibrary objectLibrary)
        {
        }

        /// <summary>
        /// XNA multiplies row vectors left to right, so the initial transform applies first, then
        /// the mass scale, the rotation and finally the translation to world position.
        /// </summary>
        public override Draw Draw()
        {
            draw.matrix = draw.initialTransform * Matrix.CreateScale(mass.scale) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            return draw;
        }

        /// <summary>
        /// Draws the shield model at once instead of returning it. The model is scaled uniformly by
        /// the bounding radius, and the diffuse colour is set to opaque white before drawing.
        /// </summary>
        public void DrawBoundingSphere()
        {
            drawBoundingVolume.matrix = drawBoundingVolume.initialTransform * Matrix.CreateScale(mass.boundingVolume.radius) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            float[] newColor = { 1, 1, 1, 1 };
            DrawFX.materialDiffuse.SetValue(newColor);
            drawBoundingVolume.DoDraw();
        }

        /// <summary>
        /// The resultant force is always applied. The return value only reports whether the other
        /// object is a player.
        /// </summary>
        public override bool ObjectCollisionResponse(GameObject collidedObject, Vector3 resultantForce, ObjectLibrary objectLibrary)
        {
            mass.AddForce(resultantForce);

            if (collidedObject.mass.objectType == Enums_Engine.ObjectType.PLAYER)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing happens when heightDifference is exactly zero. A negative difference applies
        /// only gravity, as mass times accelDueToGravity. A positive one runs the base response and
        /// then the corrections below.
        /// </summary>
        public override void TerrainCollisionResponse(Terrain terrain)
        {
            GetObjectHeight(terrain);

            if (heightDifference < 0)
            {
                mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
            }
            else if (heightDifference > 0)
            {
                base.TerrainCollisionResponse(terrain);

                // A downward combined normal force is cancelled outright. Otherwise the velocity's
                // normal component is cancelled as a force instead.
                if (combinedNormalForce.Y < 0)
                    mass.AddForce(-combinedNormalForce);
                else
                    mass.AddForce(-velocityNormalComponent);

                // Adds a push along the surface normal that grows with heightDifference and is
                // scaled by the terrain's surface tension and this bullet's COR.
                mass.AddForce(heightDifference * surfaceNormal * terrain.particleSurfaceTension * mass.COR);

                // At a tangential force of length 0.5 or more, tangential gravity is cancelled and
                // sliding friction is applied. That friction uses the summed coefficients of
                // bullet and terrain, with a load of mass times the gravity-normal length plus the
                // total normal force length.
                if (combinedTangentialForce.Length() >= 0.5f)
                {
                    mass.AddForce(mass.mass * -gravityTangentialComponent);
                    mass.AddFriction(mass.dynamicFrictionCoefficient + terrain.mass.dynamicFrictionCoefficient, mass.mass * gravityNormalComponent.Length() + totalForceNormalComponent.Length(), combinedTangentialForce);
                }
                else
                {
                    // Mass times velocity over dt is the force that removes the tangential
                    // velocity within one step. For example, mass 2, speed 3 and dt 0.02 give 300.
                    mass.AddForce(mass.mass * -velocityTangentialComponent / Statics_Engine.SystemSettings.dt);
                    mass.AddForce(-totalForceTangentialComponent);
                }
            }
        }
    }
}
