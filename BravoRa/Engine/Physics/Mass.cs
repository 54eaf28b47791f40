using System;

using Microsoft.Xna.Framework;

using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Physics
{
    /// <summary>
    /// Point mass of a game object: forces added during a frame are integrated by Update with the
    /// frame's dt. Facing is kept as pitch and yaw; yaw 0 looks down -Z.
    /// </summary>
    public class Mass
    {
        public GameObject gameObjectPointer;
        public Enums_Engine.ObjectType objectType = Enums_Engine.ObjectType.NONE;
        public Enums_Engine.MovementType movementType = Enums_Engine.MovementType.WALK;
        public BoundingVolume boundingVolume = new BoundingVolume(new BoundingSphere(Vector3.Zero, 0));

        public float mass = 1.0f;
        public float COR = 1.0f;
        public float staticFrictionCoefficient;
        public float dynamicFrictionCoefficient;
        public float energy;
        public float objectHeight;
        public bool isChanging;
        public bool isMoving;
        public bool collisionChecked;
        public bool deadObject;

        public Vector3 scale = Vector3.One;
        public Vector3 currentPosition;
        public Vector3 lastPosition;
        public Vector3 velocity;
        public Vector3 acceleration;
        public Vector3 totalForce;
        public Quaternion currentRotation = Quaternion.Identity;
        public Vector3 normalVector = Vector3.Forward;
        public Vector3 upVector = Vector3.Up;

        private float pitch;
        private float yaw;
        // the facing never tips fully up or down
        private const float MAX_PITCH = 1.4f;

        public void AddForce(Vector3 force)
        {
            totalForce += force;
        }

        /// <summary>
        /// Friction of size coefficient times normal load, against the tangential direction.
        /// </summary>
        public void AddFriction(float coefficient, float normalLoad, Vector3 tangential)
        {
            if (tangential != Vector3.Zero)
            {
                tangential.Normalize();
                AddForce(-coefficient * normalLoad * tangential);
            }
        }

        /// <summary>
        /// Integrates this frame's forces and clears them.
        /// </summary>
        public void Update()
        {
            float dt = Statics_Engine.SystemSettings.dt;
            acceleration = totalForce / mass;
            velocity += acceleration * dt;
            lastPosition = currentPosition;
            currentPosition += velocity * dt;
            totalForce = Vector3.Zero;
        }

        /// <summary>
        /// Places the mass at position, facing lookAt; the old position is forgotten.
        /// </summary>
        public void SetPosition(Vector3 position, Vector3 lookAt)
        {
            currentPosition = position;
            lastPosition = position;
            Vector3 direction = lookAt - position;
            if (direction != Vector3.Zero)
            {
                direction.Normalize();
                pitch = (float)Math.Asin(Math.Max(-1f, Math.Min(direction.Y, 1f)));
                yaw = (float)Math.Atan2(-direction.X, -direction.Z);
            }
            Rotate(0, 0);
        }

        /// <summary>
        /// Turns the facing by the given pitch (about X) and yaw (about Y), in radians.
        /// </summary>
        public void Rotate(float pitchAmount, float yawAmount)
        {
            pitch = Math.Max(-MAX_PITCH, Math.Min(pitch + pitchAmount, MAX_PITCH));
            yaw += yawAmount;

            float sp = (float)Math.Sin(pitch), cp = (float)Math.Cos(pitch);
            float sy = (float)Math.Sin(yaw), cy = (float)Math.Cos(yaw);
            normalVector = new Vector3(-sy * cp, sp, -cy * cp);
            upVector = new Vector3(sp * sy, cp, sp * cy);

            float sp2 = (float)Math.Sin(pitch / 2), cp2 = (float)Math.Cos(pitch / 2);
            float sy2 = (float)Math.Sin(yaw / 2), cy2 = (float)Math.Cos(yaw / 2);
            currentRotation = new Quaternion(cy2 * sp2, sy2 * cp2, -sy2 * sp2, cy2 * cp2);
        }

        /// <summary>
        /// Stops the mass and drops its forces, as when its object is removed.
        /// </summary>
        public void ClearValues()
        {
            velocity = Vector3.Zero;
            acceleration = Vector3.Zero;
            totalForce = Vector3.Zero;
        }
    }
}
