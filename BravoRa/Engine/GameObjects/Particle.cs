/*
 * Models an elemental attack particle that trails a ring of smoke billboards. The constructor
 * gives it a radius-2 collision sphere and water physics defaults. Load reads the model and XML
 * attributes and adds the fire and wind textures. PrepAttack launches it, sizes it from a mass
 * value and sets its thermal energy. Each Update advances the mass and blends COR and friction
 * between cold and hot wind constants by energy. Terrain and object collisions add forces to the
 * mass, and Draw_Billboards keeps and recycles up to ten smoke billboards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    public class Particle : GameObject
    {
        public Enums_Engine.ParticleType particleType;

        private double angle;

        public int hasCollided = -1;
        public Stopwatch hasCollidedTimer = new Stopwatch();

        public int ownerID = -1;

        public bool hurtOwner;
        private Stopwatch hurtOwnerTimer = new Stopwatch();

        /// <summary>
        /// Kept between frames: the list grows to 10 entries and then recycles them.
        /// </summary>
        List<Billboard> billboards = new List<Billboard>();

        private float waveRadius;
        private int smokeCounter;

        public Particle(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.PARTICLE;
            mass.gameObjectPointer = this;

            // The sphere starts with radius 2 and objectHeight copies that radius. PrepAttack
            // later resizes the sphere from the mass value.
            mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, 2));
            mass.objectHeight = mass.boundingVolume.radius;

            // These water constants are only starting values, because Update recomputes COR and
            // friction from the wind constants on every call.
            mass.mass = Statics_Engine.ParticleSettings.Water.WATER_MASS;
            mass.COR = Statics_Engine.ParticleSettings.Water.WATER_COLD_COR;
            mass.dynamicFrictionCoefficient = Statics_Engine.ParticleSettings.Water.WATER_COLD_FRICTION;

            mass.energy = 1.0f;

            mass.isMoving = true;

            waveRadius = 1;

            hasCollided = -1;

            hurtOwner = false;
            hurtOwnerTimer = Stopwatch.StartNew();
            collisionWithPlayerResponse = Enums_Engine.CollisionResponses.HEALTHLOSS;
        }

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

            // Fire is added first, so it is index 0, the texture every smoke billboard uses.
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Fire"));
            draw.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Wind"));

            drawBoundingVolume.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare"));
            drawBoundingVolume.textureList.Add(Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Wind"));

            mass.scale = new Vector3(float.Parse(load.node.Attributes["maxScale"].Value));
            mass.mass = float.Parse(load.node.Attributes["mass"].Value);
            mass.isMoving = false;

            isCollectable = bool.Parse(load.node.Attributes["isCollectable"].Value);
            isKey = bool.Parse(load.node.Attributes["isKey"].Value);

            if (isKey == true)
            {
                collisionWithPlayerResponse = Enums_Engine.CollisionResponses.HEALTHBONUS;
            }

            return true;
        }

        public void PrepAttack(int playerID, Enums_Engine.ParticleType type, Vector3 initialPosition, Vector3 direction, int particleMassValue, int particleThermalValue)
        {
            this.particleType = type;

            // Unlike Bullet.PrepAttack, the force and start points use direction as passed, before
            // normalizing. A longer vector therefore launches harder and starts farther out, and
            // only normalVector gets the unit vector.
            mass.AddForce(direction * Statics_Engine.PlayerSettings.DIRECT_ATTACK_FORCE);
            mass.SetPosition(initialPosition + Statics_Engine.PlayerSettings.PARTICLE_START_DISTANCE * direction, initialPosition + (Statics_Engine.PlayerSettings.PARTICLE_START_DISTANCE + 10) * direction);
            mass.lastPosition = initialPosition;

            ownerID = playerID;

            direction.Normalize();

            mass.normalVector = direction;
            // Scale grows with the mass value: 0 gives 3, 2250 gives 4 and 4500 gives 5. The
            // sphere radius then follows the Y scale.
            mass.scale = new Vector3(particleMassValue / 2250f + 3);
            mass.boundingVolume.radius = mass.scale.Y;
            mass.boundingVolume.UpdateSphere(mass.currentPosition);

            // Same linear map as Bullet: 0 gives -1 and 75 gives +1. Integer input never yields
            // exactly 0, so isChanging is always set.
            mass.energy = ((particleThermalValue * 2f) - 75) / 75;

            if (mass.energy != 0)
            {
                mass.isChanging = true;
            }

        }

        public override void Update(ref ObjectLibrary objectLibrary)
        {
            mass.Update();
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
            // Blends cold and hot wind values with weight energy/2 + 0.5. Energy -1 gives the cold
            // COR, +1 the hot one, and 0 the midpoint; friction uses the same rule.
            mass.COR = Statics_Engine.ParticleSettings.Wind.WIND_COLD_COR - ((mass.energy / 2) + .5f) * (Statics_Engine.ParticleSettings.Wind.WIND_COLD_COR - Statics_Engine.ParticleSettings.Wind.WIND_HOT_COR);
            mass.dynamicFrictionCoefficient = Statics_Engine.ParticleSettings.Wind.WIND_COLD_FRICTION - ((mass.energy / 2) + .5f) * (Statics_Engine.ParticleSettings.Wind.WIND_COLD_FRICTION - Statics_Engine.ParticleSettings.Wind.WIND_HOT_FRICTION);

            mass.Rotate(0, .2f);
        }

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
        /// Same branches as Bullet's terrain response, except for how the friction load is
        /// measured.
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
                if (combinedNormalForce.Y < 0)
                    mass.AddForce(-combinedNormalForce);
                else
                    mass.AddForce(-velocityNormalComponent);

                mass.AddForce(heightDifference * surfaceNormal * terrain.particleSurfaceTension * mass.COR);

                if (combinedTangentialForce.Length() >= 0.5f)
                {
                    mass.AddForce(mass.mass * -gravityTangentialComponent);
                    // Here the load is the length of the difference between mass-weighted gravity
                    // normal and total normal force, not the sum of their lengths.
                    mass.AddFriction(mass.dynamicFrictionCoefficient + terrain.mass.dynamicFrictionCoefficient, Vector3.Distance(mass.mass * gravityNormalComponent, totalForceNormalComponent), combinedTangentialForce);
                }
                else
                {
                    mass.AddForce(mass.mass * -velocityTangentialComponent / Statics_Engine.SystemSettings.dt);
                    mass.AddForce(-totalForceTangentialComponent);
                }
            }
        }

        public override Draw Draw()
        {
            draw.matrix = draw.initialTransform * Matrix.CreateScale(mass.scale) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            return draw;
        }

        public void DrawBoundingSphere()
        {
            drawBoundingVolume.matrix = drawBoundingVolume.initialTransform * Matrix.CreateScale(mass.boundingVolume.radius) * Matrix.CreateFromQuaternion(mass.currentRotation) * Matrix.CreateTranslation(mass.currentPosition);
            float[] newColor = { 1, 1, 1, 1 };
            DrawFX.materialDiffuse.SetValue(newColor);
            drawBoundingVolume.DoDraw();
        }

        public override void Draw_Billboards(ObjectLibrary objectLibrary, BillboardList gameObjectBillboards)
        {
            float radius = 10;
            // The angle steps 0.1 radian per call and resets after passing 2π, about 63 calls per
            // lap. This traces a radius-10 circle in the XZ plane around the particle.
            angle += 0.1;

            if (angle > 2 * Math.PI)
                angle = 0;

            // X takes the cosine and Z the sine, so the offset runs round a circle.
            Vector3 smokeOffset = new Vector3((float)(radius * Math.Cos(angle)), 0, (float)(radius * Math.Sin(angle)));

            // Below 10 billboards, a new 15-by-15 one is created at the offset point with
            // draw.textureList[0], so Load must have added its textures first.
            if (billboards.Count < 10)
            {
                Billboard tempBillboard = new Billboard(null);
                tempBillboard.Load(mass.currentPosition + smokeOffset, Vector3.Zero, 15, 15, draw.textureList[0]);
                billboards.Add(tempBillboard);
            }
            else
            {
                // At 10, the billboard at smokeCounter is removed, moved and appended at the end.
                // smokeCounter cycles 0 to 4, so only the first five positions are ever recycled.
                Billboard tempBillboard = billboards[smokeCounter];
                billboards.RemoveAt(smokeCounter);
                smokeCounter++;

                if (smokeCounter == 5)
                    smokeCounter = 0;

                tempBillboard.SetPosition(mass.currentPosition + smokeOffset);
                billboards.Add(tempBillboard);
            }

            // The caller's list receives a copy of all current billboards on every call.
            gameObjectBillboards.AddRange(new List<IBillboard>(billboards));
        }
    }
}
