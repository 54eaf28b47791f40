/*
 * Resolves collisions between pairs of dynamic masses and between each mass and the terrain, once
 * per update. UpdateCollision pairs each mass in the list with every node of a linked-list copy.
 * For each intersecting pair, ObjectObjectCollision skips pairs that are moving apart, splits both
 * velocities along the line between the centres with CalculateVectorComponents, and gets
 * post-impact forces from CalculateNormalForces. It passes the change in those forces to each game
 * object's collision response. The responses say which masses are destroyed, and UpdateCollision
 * removes those from both lists and from the object library. The helpers return their results
 * through the shared fields, so each result must be read before the next call overwrites it.
 */
using System;
using System.Collections.Generic;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using Microsoft.Xna.Framework;

namespace BravoRa.Engine.Physics
{
    public class Collision
    {
        /// <summary>
        /// Written by CalculateNormalForces and then reduced by the incoming momentum rate in
        /// ObjectObjectCollision; both are overwritten for every pair.
        /// </summary>
        Vector3 normalForce1, normalForce2;
        /// <summary>
        /// Output of CalculateVectorComponents, which overwrites it on every call.
        /// </summary>
        Vector3 tangentialComponent = new Vector3();
        Vector3 normalComponent = new Vector3();
        /// <summary>
        /// Set at the start of each update, while the other methods read dt from the settings
        /// directly.
        /// </summary>
        float timeInterval;

        public Collision()
        {
        }

        /// <summary>
        /// The caller's dynamicMasses list is changed in place: destroyed masses are removed from
        /// it, and their game objects are removed from the library.
        /// </summary>
        public void UpdateCollision(ref ObjectLibrary objectLibrary, List<Mass> dynamicMasses)
        {
            timeInterval = Statics_Engine.SystemSettings.dt;
            List<Mass> deleteMasses = new List<Mass>();
            bool removalFound = false;

            // A copy for the inner walk, so its nodes can be removed mid-walk while the outer loop
            // indexes the list.
            LinkedList<Mass> dynamicMassesLinkedList = new LinkedList<Mass>();
            for (int i = 0; i < dynamicMasses.Count; i++)
            {
                dynamicMassesLinkedList.AddLast(new LinkedListNode<Mass>(dynamicMasses[i]));
            }
            // Count is read again on each pass because removals shrink the list during the loop.
            for (int i = 0; i < dynamicMasses.Count; i++)
            {
                LinkedListNode<Mass> current = dynamicMassesLinkedList.First;
                if (dynamicMassesLinkedList.Count != 0 && dynamicMasses[i].gameObjectPointer != null)
                {
                    do
                    {
                        Mass tempMass = current.Value;
                        LinkedListNode<Mass> next = current.Next;
                        // A mass that has already collided without being destroyed is skipped as
                        // an inner partner for the rest of this call, because nothing here clears
                        // the flag.
                        if (tempMass.collisionChecked == false && tempMass.gameObjectPointer != null)
                        {
                            // The reference check keeps a mass from colliding with itself.
                            if (dynamicMasses[i].boundingVolume.Intersects(tempMass.boundingVolume) && dynamicMasses[i] != tempMass)
                            {
                                Enums_Engine.CollisionCleanup collisionCleaned = ObjectObjectCollision(dynamicMasses[i], tempMass, objectLibrary);
                                if (collisionCleaned == Enums_Engine.CollisionCleanup.NONE)
                                {
                                    // Only the outer mass is marked, and the inner walk goes on,
                                    // so it can still collide with later nodes in this pass.
                                    dynamicMasses[i].collisionChecked = true;
                                }
                                else
                                {
                                    if (collisionCleaned == Enums_Engine.CollisionCleanup.REMOVEMASS1)
                                    {
                                        // The outer mass is gone, so the inner walk stops, and the
                                        // removalFound handling below revisits the same index,
                                        // which now holds the next mass.
                                        Mass deadMass1 = dynamicMasses[i];
                                        dynamicMasses.Remove(deadMass1);
                                        dynamicMassesLinkedList.Remove(deadMass1);
                                        objectLibrary.RemoveGameObject(deadMass1.gameObjectPointer);
                                        deadMass1.ClearValues();
                                        deadMass1.deadObject = true;
                                        removalFound = true;
                                        break;
                                    }
                                    else if (collisionCleaned == Enums_Engine.CollisionCleanup.REMOVEMASS2)
                                    {
                                        // The outer mass survives, so the walk goes on from next,
                                        // which was captured before this node was removed.
                                        Mass deadMass1 = tempMass;
                                        // Removing only the inner mass shifts the outer index only
                                        // when it sits before it; the walk goes on at the next node.
                                        if (dynamicMasses.IndexOf(deadMass1) < i)
                                            i--;
                                        // For example, with i = 3 and the inner mass at index 1,
                                        // the outer mass moves to index 2 after the removal, which
                                        // the decrement above already points to.
                                        dynamicMasses.Remove(deadMass1);
                                        dynamicMassesLinkedList.Remove(deadMass1);
                                        objectLibrary.RemoveGameObject(deadMass1.gameObjectPointer);
                                        deadMass1.ClearValues();
                                        deadMass1.deadObject = true;
                                    }
                                    else if (collisionCleaned == Enums_Engine.CollisionCleanup.REMOVEBOTH)
                                    {
                                        Mass deadMass1 = tempMass;
                                        Mass deadMass2 = dynamicMasses[i];
                                        // The inner mass is removed first; one step back is taken
                                        // after the break for the outer mass, and one more here when
                                        // the inner mass sits before it.
                                        if (dynamicMasses.IndexOf(deadMass1) < i)
                                            i--;
                                        // Tracing i = 3 with the inner mass at index 1: i becomes
                                        // 2, the outer mass at 2 is removed, the break and the
                                        // later decrement give 1, and the loop increment returns
                                        // to 2, where the next unvisited mass now sits.
                                        dynamicMasses.Remove(deadMass1);
                                        dynamicMassesLinkedList.Remove(deadMass1);
                                        objectLibrary.RemoveGameObject(deadMass1.gameObjectPointer);
                                        deadMass1.ClearValues();
                                        deadMass1.deadObject = true;
                                        dynamicMasses.Remove(deadMass2);
                                        dynamicMassesLinkedList.Remove(deadMass2);
                                        objectLibrary.RemoveGameObject(deadMass2.gameObjectPointer);
                                        deadMass2.ClearValues();
                                        deadMass2.deadObject = true;
                                        removalFound = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // next was taken before any removal, so removing the current node does not
                        // cut the walk short.
                        current = next;
                    }
                    while (current != null);
                    // With an empty list, or a mass without a gameObjectPointer, the inner pass is
                    // skipped; the terrain check runs only for a mass with a game object.
                    if (removalFound)
                    {
                        // The flag is cleared for the next outer mass, and the decrement cancels
                        // the loop increment so the mass that moved into this index is still
                        // checked.
                        removalFound = false;
                        i--;
                        continue;
                    }
                }
                // Each surviving mass with a game object gets a terrain check once per outer pass.
                if (dynamicMasses[i].gameObjectPointer != null)
                    ObjectTerrainCollision(dynamicMasses[i], objectLibrary.terrain);
            }
        }
        /// <summary>
        /// The returned height difference is not used by UpdateCollision.
        /// </summary>
        private float ObjectTerrainCollision(Mass mass, Terrain terrain)
        {
            mass.gameObjectPointer.TerrainCollisionResponse(terrain);
            return mass.gameObjectPointer.heightDifference;
        }
        /// <summary>
        /// Computes one-dimensional post-impact velocities with a restitution coefficient; for
        /// example, m1 = m2 = 1, v1 = (2,0,0), v2 = 0 and COR = 1 give after1 = 0 and after2 =
        /// (2,0,0), so equal masses swap velocities.
        /// </summary>
        private void CalculateNormalForces(float mass1, float mass2, Vector3 normalVelocity1, Vector3 normalVelocity2, float COR)
        {
            Vector3 veloAfterM1;
            Vector3 veloAfterM2;
            float totalMass = mass1 + mass2;
            Vector3 deltaNormalVeloM1, massNormalVeloSumM1;

            deltaNormalVeloM1 = COR * (normalVelocity1 - normalVelocity2);
            massNormalVeloSumM1 = mass1 * normalVelocity1 + mass2 * normalVelocity2;

            veloAfterM1 = (massNormalVeloSumM1 - mass2 * deltaNormalVeloM1) / totalMass;
            veloAfterM2 = (mass1 * deltaNormalVeloM1 + massNormalVeloSumM1) / totalMass;

            // Each post-impact momentum is divided by dt, giving the force that would produce that
            // momentum in one time step.
            normalForce1 = veloAfterM1 * mass1 / Statics_Engine.SystemSettings.dt;
            normalForce2 = veloAfterM2 * mass2 / Statics_Engine.SystemSettings.dt;
        }
        private Enums_Engine.CollisionCleanup ObjectObjectCollision(Mass mass1, Mass mass2, ObjectLibrary objectLibrary)
        {
            Vector3 normalVelocity1 = new Vector3();
            Vector3 normalVelocity2 = new Vector3();
            Enums_Engine.CollisionCleanup removeType = new Enums_Engine.CollisionCleanup();
            Vector3 surfaceNormal = new Vector3();

            Vector3 velocityMass1, velocityMass2;
            // A walking mass gets its velocity from its position change, so moving 0.5 units with
            // a dt of 0.05 gives a speed of 10.
            if (mass1.movementType == Enums_Engine.MovementType.WALK)
                velocityMass1 = (mass1.currentPosition - mass1.lastPosition) / Statics_Engine.SystemSettings.dt;
            else
                velocityMass1 = mass1.velocity;

            if (mass2.movementType == Enums_Engine.MovementType.WALK)
                velocityMass2 = (mass2.currentPosition - mass2.lastPosition) / Statics_Engine.SystemSettings.dt;
            else
                velocityMass2 = mass2.velocity;

            removeType = Enums_Engine.CollisionCleanup.NONE;

            // The normal points from mass1 toward mass2; if the two positions are the same, it
            // stays zero and both normal components come out zero.
            surfaceNormal = mass2.currentPosition - mass1.currentPosition;

            if (surfaceNormal != Vector3.Zero)
            {
                surfaceNormal.Normalize();
            }

            float velo1 = velocityMass1.Length();
            float velo2 = velocityMass2.Length();

            // Only the faster mass is tested: if mass1 is moving away from mass2, or mass2 (when
            // it is at least as fast) is moving away from mass1, the pair is separating and gets
            // no response.
            if (velo1 > velo2)
            {
                if (velocityMass1.Length() != 0)
                {
                    if (Vector3.Dot(velocityMass1, surfaceNormal) / velocityMass1.Length() < 0)
                        return removeType;
                }
            }
            else
            {
                if (velocityMass2.Length() != 0)
                {
                    if (Vector3.Dot(velocityMass2, surfaceNormal) / velocityMass2.Length() > 0)
                        return removeType;
                }
            }

            // normalComponent is copied right away because the second call overwrites it.
            CalculateVectorComponents(surfaceNormal, velocityMass1);
            normalVelocity1 = normalComponent;
            CalculateVectorComponents(surfaceNormal, velocityMass2);
            normalVelocity2 = normalComponent;

            // A coefficient of 1 makes the collision perfectly elastic.
            CalculateNormalForces(mass1.mass, mass2.mass, normalVelocity1, normalVelocity2, 1f);

            // Subtracting the incoming momentum rate from the post-impact rate gives the change
            // applied to each mass.
            normalForce1 -= normalVelocity1 * mass1.mass / Statics_Engine.SystemSettings.dt;
            normalForce2 -= normalVelocity2 * mass2.mass / Statics_Engine.SystemSettings.dt;

            // Once a pair passes the separating test, both responses always run, mass1 first, each
            // receiving the other object and its own force change.
            bool removeMass1 = mass1.gameObjectPointer.ObjectCollisionResponse(mass2.gameObjectPointer, normalForce1, objectLibrary);//true if collision causes destruction
            bool removeMass2 = mass2.gameObjectPointer.ObjectCollisionResponse(mass1.gameObjectPointer, normalForce2, objectLibrary);

            // Later checks overwrite earlier ones, so when both responses return true, the result
            // is REMOVEBOTH.
            if (removeMass1)
            {
                removeType = Enums_Engine.CollisionCleanup.REMOVEMASS1;
            }
            if (removeMass2)
            {
                removeType = Enums_Engine.CollisionCleanup.REMOVEMASS2;
            }
            if (removeMass1 && removeMass2)
            {
                removeType = Enums_Engine.CollisionCleanup.REMOVEBOTH;
            }

            return removeType;
        }

        /// <summary>
        /// Projects the velocity onto the unit normal; for example, v = (3,4,0) and n = (1,0,0)
        /// give a normal component of (3,0,0) and a tangential component of (0,4,0).
        /// </summary>
        private void CalculateVectorComponents(Vector3 surfaceNormal, Vector3 objectVelocity)
        {
            if ((objectVelocity.Length() < .01f && float.IsInfinity(objectVelocity.Length()) == true) == false)
            {
                normalComponent = Vector3.Dot(objectVelocity, surfaceNormal) * surfaceNormal;
                tangentialComponent = objectVelocity - normalComponent;
            }
            else
            {
                normalComponent = Vector3.Zero;
                tangentialComponent = Vector3.Zero;
            }
        }
    }
}
