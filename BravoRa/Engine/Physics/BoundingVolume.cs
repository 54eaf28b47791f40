/*
 * Holds a sphere or an axis-aligned box and tests overlap with another volume, choosing
 * sphere–sphere, box–box or a mixed test from the pair of types.
 */
using System;
using Microsoft.Xna.Framework;
using BravoRa.Engine.Globals;

namespace BravoRa.Engine.Physics
{
    /// <summary>
    /// A collision volume that is either a sphere or an axis-aligned box.
    /// </summary>
    public class BoundingVolume
    {
        public Enums_Engine.BoundingType type;
        public BoundingSphere sphere;
        public BoundingBox box;

        public BoundingVolume(BoundingSphere boundingSphere)
        {
            type = Enums_Engine.BoundingType.Sphere;
            sphere = boundingSphere;
        }

        public BoundingVolume(BoundingBox boundingBox)
        {
            type = Enums_Engine.BoundingType.Box;
            box = boundingBox;
        }

        /// <summary>
        /// Reaches only the sphere field, so on a box volume it reads or changes an unused value.
        /// </summary>
        public float radius
        {
            get { return sphere.Radius; }
            set { sphere.Radius = value; }
        }

        public void UpdateSphere(Vector3 center)
        {
            sphere.Center = center;
        }

        public bool Intersects(BoundingVolume other)
        {
            if (type == Enums_Engine.BoundingType.Sphere && other.type == Enums_Engine.BoundingType.Sphere)
            {
                // Touching counts as a hit: centres 5 apart with radii 2 and 3 give 5 <= 5, true.
                return Vector3.Distance(sphere.Center, other.sphere.Center) <= sphere.Radius + other.sphere.Radius;
            }
            if (type == Enums_Engine.BoundingType.Box && other.type == Enums_Engine.BoundingType.Box)
            {
                // Overlap needs the ranges to meet on all three axes, and shared faces count.
                return box.Min.X <= other.box.Max.X && box.Max.X >= other.box.Min.X
                    && box.Min.Y <= other.box.Max.Y && box.Max.Y >= other.box.Min.Y
                    && box.Min.Z <= other.box.Max.Z && box.Max.Z >= other.box.Min.Z;
            }
            // Whichever operand is the box supplies b, so a.Intersects(b) equals b.Intersects(a).
            BoundingBox b = type == Enums_Engine.BoundingType.Box ? box : other.box;
            BoundingSphere s = type == Enums_Engine.BoundingType.Sphere ? sphere : other.sphere;
            // the point of the box nearest the sphere's centre
            Vector3 nearest = new Vector3(Math.Max(b.Min.X, Math.Min(s.Center.X, b.Max.X)),
                                          Math.Max(b.Min.Y, Math.Min(s.Center.Y, b.Max.Y)),
                                          Math.Max(b.Min.Z, Math.Min(s.Center.Z, b.Max.Z)));
            // A unit box from 0 to 1 and a sphere at (3, 0.5, 0.5) with radius 2 give nearest
            // point (1, 0.5, 0.5) at distance 2, which is a hit.
            return Vector3.Distance(nearest, s.Center) <= s.Radius;
        }
    }
}
