using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;

namespace BravoRa.Engine.GameObjects
{
    /// <summary>
    /// Base of the human players and the bots: walking on the terrain, turning, health, spawning
    /// and the state the controllers, rules and HUD read.
    /// </summary>
    public class Player : GameObject, IHuman
    {
        /// <summary>
        /// World units per second at a full step of the controls.
        /// </summary>
        public float MOVEMENT_SPEED = 300.0f;
        public float PLAYER_RADIUS = 50.0f;

        public int playerIndex;
        public int controllerIndex;
        public Vector3 spawnPosition;
        public float manna;
        public int kills;
        public int killedBy = -1;
        public string killInfo = "";
        public Particle killingParticle;
        public Stopwatch respawnTimer = new Stopwatch();

        public bool fpvEnabled;
        public bool controlsInverted;
        public bool stopRumble;
        public GameObject holdingObject;

        public Enums_Engine.AttackType lastModeSelected = Enums_Engine.AttackType.NONE;
        public float attackAmount;
        public float attackMagnitude;
        public float attackTemperature;
        public List<Enums_Engine.HitWhere> hitWhere = new List<Enums_Engine.HitWhere>();
        public bool damageIndicator;
        public bool mannaIndicator;
        public bool keyIndicator;
        public int numberOfKeysFound;

        public Enums_Engine.ObjectType targetObject = Enums_Engine.ObjectType.NONE;
        public bool terrainModEnabled;
        public Vector3 terrainModTarget;

        private float _health;

        /// <summary>
        /// The respawn delay is counted from the moment health first drops to zero or below.
        /// </summary>
        public float health
        {
            get { return _health; }
            set
            {
                _health = value;
                if (_health <= 0 && !respawnTimer.IsRunning)
                {
                    respawnTimer.Start();
                }
            }
        }

        #region IHuman
        public int mapIndex { get; set; }
        public Texture2D MapStart { get; set; }
        public int stackIndex { get; set; }
        public Texture2D StackStart { get; set; }
        public Vector2 MAP_IMAGE_LOCATION { get; set; }
        public Vector2 STACK_IMAGE_LOCATION { get; set; }
        #endregion

        public Player(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.PLAYER;
            mass.isMoving = true;
        }

        /// <summary>
        /// Places the player on the terrain at its start point, which is also its first spawn point.
        /// </summary>
        public override bool Load(ObjectLibrary objectLibrary)
        {
            if (!base.Load(objectLibrary))
            {
                return false;
            }
            mass.isMoving = true;
            mass.boundingVolume = new BoundingVolume(new BoundingSphere(mass.currentPosition, PLAYER_RADIUS));
            spawnPosition = mass.currentPosition;
            health = 100;
            manna = 100;
            return true;
        }

        public bool IsAlive()
        {
            return health > 0;
        }

        /// <summary>
        /// Back to the spawn point, at rest, with full health and manna.
        /// </summary>
        public void SpawnPlayer()
        {
            mass.SetPosition(spawnPosition, spawnPosition + Vector3.Forward);
            mass.ClearValues();
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
            respawnTimer.Reset();
            health = 100;
            manna = 100;
            killedBy = -1;
            killInfo = "";
            killingParticle = null;
        }

        public void SetSpawnPoint(Vector3 spawn)
        {
            spawnPosition = spawn;
        }

        public void AttackMode(Enums_Engine.AttackType attackType)
        {
            lastModeSelected = attackType;
        }

        /// <summary>
        /// X turns left (positive) or right, Y looks up (positive) or down.
        /// </summary>
        public void Rotate(Vector2 amount)
        {
            mass.Rotate(amount.Y, amount.X);
        }

        /// <summary>
        /// Walks along the ground by a world-space offset per second: X along world X, Y along
        /// world Z.
        /// </summary>
        public void Translate(Vector2 amount)
        {
            mass.currentPosition += new Vector3(amount.X, 0, amount.Y) * Statics_Engine.SystemSettings.dt;
        }

        /// <summary>
        /// Integrates the forces and keeps the player on the map.
        /// </summary>
        public override void Update(ref ObjectLibrary objectLibrary)
        {
            mass.Update();
            float edge = Statics_Engine.TerrainSettings.collisionMapSize - 1;
            mass.currentPosition.X = System.Math.Max(0, System.Math.Min(mass.currentPosition.X, edge));
            mass.currentPosition.Z = System.Math.Max(0, System.Math.Min(mass.currentPosition.Z, edge));
            mass.boundingVolume.UpdateSphere(mass.currentPosition);
        }

        /// <summary>
        /// Gravity while above the ground; on or below it the player stands on the surface.
        /// </summary>
        public override void TerrainCollisionResponse(Terrain terrain)
        {
            GetObjectHeight(terrain);
            if (heightDifference < 0)
            {
                mass.AddForce(mass.mass * Statics_Engine.GameSettings.accelDueToGravity);
            }
            else
            {
                mass.currentPosition.Y += heightDifference;
                mass.velocity = Vector3.Zero;
                mass.totalForce = Vector3.Zero;
                mass.boundingVolume.UpdateSphere(mass.currentPosition);
            }
        }

        protected virtual void UpdateAttackRumble()
        {
        }

        public virtual void FPVToggle()
        {
            fpvEnabled = !fpvEnabled;
        }

        public virtual void DrawHUD(SpriteBatch spriteBatch)
        {
        }
    }
}
