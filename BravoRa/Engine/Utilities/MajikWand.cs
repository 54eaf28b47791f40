/*
 * Spreads terrain edits over time. Each TerrainModRequest splits a stroke from a start point to an
 * end point into steps of modRadius + 1 units along its direction. Static methods queue requests
 * on the instance held in BravoRaEngine.majikWand. Update then advances each request one step
 * whenever its keyTimer interval has passed, changes the terrain there and plays a positional
 * sound for each living human. Finished strokes go onto an undo stack that ReverseTerrainMod
 * replays with a new value, and the look-at methods march along a player's normal vector to find
 * what is aimed at.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Physics;
using System.Diagnostics;
using BravoRa.Engine.Audio;

namespace BravoRa.Engine.Utilities
{
    public class TerrainModRequest
    {
        public float modValue;
        public int modRadius;
        public Enums_Engine.TerrainModType type;
        public Vector3 startPos;
        public Vector3 endPos;
        public Vector3 blockLength;
        public Vector3 iterator;
        /// <summary>
        /// Milliseconds to wait between steps. Update needs strictly more time than this to have
        /// elapsed, so 0 still requires at least one whole millisecond.
        /// </summary>
        public int keyTimer = 0;
        public Vector3 direction;
        public Vector3 perpVector;
        public float currentStep = 0;
        public float numberOfSteps;
        public Vector3 currPosition;
        public Stopwatch stopWatch;
        /// <summary>
        /// Marks a replayed stroke so that it is not pushed onto the undo stack again when it
        /// finishes.
        /// </summary>
        public bool isUndo = false;

        public TerrainModRequest(int timer, float modificationValue, Vector3 startingPosition, Vector3 endingPosition, int modificationRadius, Enums_Engine.TerrainModType blendType)
        {
            keyTimer = timer;
            modValue = modificationValue;
            startPos = startingPosition;
            currPosition = startingPosition;
            endPos = endingPosition;
            modRadius = modificationRadius;
            type = blendType;

            // Equal start and end points keep direction zero-length, as normalizing it would yield
            // NaN components; the one step then lands on startPos.
            direction = endingPosition - startingPosition;
            if (direction != Vector3.Zero)
                direction.Normalize();
            // Crossing direction with direction plus up equals crossing it with up alone. The
            // result is a horizontal vector perpendicular to the stroke, and it is zero when the
            // stroke is vertical or empty.
            Vector3 tempVector = direction + new Vector3(0.0f, 1.0f, 0.0f);
            perpVector = Vector3.Cross(direction, tempVector);

            // For example, start (0,0,0), end (30,0,40) and radius 4 give blocks of 5 and
            // numberOfSteps = 50 / 5 = 10. The component-wise product with direction (0.6,0,0.8)
            // makes blockLength (3,0,4), a 5-unit step. Update runs steps while currentStep is 0
            // through 10, so the stroke takes 11 steps, the last one at (33,0,44).
            blockLength = new Vector3(modRadius + 1, modRadius + 1, modRadius + 1);
            Vector3 v = (endingPosition - startingPosition) / blockLength;
            numberOfSteps = v.Length();
            blockLength *= direction;
            // The timer starts here, so the first step waits keyTimer milliseconds from
            // construction.
            stopWatch = new Stopwatch();
            stopWatch.Start();
        }

        public TerrainModRequest(float modificationValue, Vector3 startingPosition, Vector3 endingPosition, int modificationRadius, Enums_Engine.TerrainModType blendType)
            : this(0, modificationValue, startingPosition, endingPosition, modificationRadius, blendType) { }

        public Vector3 calculatePosition()
        {
            // The first call already moves one step past startPos, so startPos itself is only
            // modified by a stroke whose end equals its start.
            currPosition += blockLength;
            currentStep++;
            return currPosition;
        }
    }

    public class MajikWand
    {
        /// <summary>
        /// The undo list holds finished non-undo requests in completion order, so its last entry is
        /// the next one to be undone.
        /// </summary>
        private List<TerrainModRequest> activeRequests = new List<TerrainModRequest>();
        private List<TerrainModRequest> undoRequests = new List<TerrainModRequest>();

        public static int activeRequestCount = 0;

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update(ObjectLibrary objectLibrary)
        {
            // Finished requests are added to the undo list of BravoRaEngine.majikWand and removed
            // from this instance's active list.
            for (int i = 0; i < activeRequests.Count; i++)
            {
                // A finished request is moved to the undo list, unless it was an undo itself;
                // continue skips the rest for this frame.
                if (activeRequests[i].currentStep > activeRequests[i].numberOfSteps)
                {
                    if (!activeRequests[i].isUndo)
                        BravoRaEngine.majikWand.undoRequests.Add(activeRequests[i]);
                    // After RemoveAt, the next request slides into index i and the loop's
                    // increment passes over it, so that request is handled on the next Update.
                    activeRequests.RemoveAt(i);
                    continue;
                }
                if (activeRequests[i].keyTimer < activeRequests[i].stopWatch.ElapsedMilliseconds)
                {
                    // The timer restarts before the step, so each interval is measured from the
                    // previous step.
                    activeRequests[i].stopWatch.Reset();
                    activeRequests[i].stopWatch.Start();
                    Vector3 currentStep = activeRequests[i].calculatePosition();
                    objectLibrary.terrain.ModifyTerrain(activeRequests[i].modValue, currentStep, activeRequests[i].modRadius, activeRequests[i].type);
                    foreach (Player hum in BravoRaEngine.objectLibrary.humans)
                    {
                        if (hum.IsAlive())
                        {
                            // The sound is placed at the stroke's start multiplied by
                            // terrainScaleFactor, not at the current step. A new Cue3D is built
                            // for each living human on each step, and Play3D_LoopTrack skips
                            // humans beyond the cutoff distance.
                            Audio.Audio.Play3D_LoopTrack(new Cue3D("TerrainMod"), activeRequests[i].startPos * Statics_Engine.TerrainSettings.terrainScaleFactor, hum.mass.currentPosition);
                        }
                    }
                }
            }
            activeRequestCount = activeRequests.Count;
        }

        /// <summary>
        /// Terrains the mod.
        /// </summary>
        /// <param name="request">The request.</param>
        public static void TerrainMod(TerrainModRequest request)
        {
            // Being static, this lets any code queue a stroke on the engine-wide instance. The
            // stroke starts on the first Update after its keyTimer has passed.
            BravoRaEngine.majikWand.activeRequests.Add(request);
        }

        /// <summary>
        /// Reverses the terrain mod.
        /// </summary>
        public static void ReverseTerrainMod(int value)
        {
            // Undo works last in, first out, and nothing happens when the list is empty.
            if (BravoRaEngine.majikWand.undoRequests.Count != 0)
            {
                int index = BravoRaEngine.majikWand.undoRequests.Count - 1;
                TerrainModRequest tempRequest = BravoRaEngine.majikWand.undoRequests[index];
                // Rewinding position and step count lets Update run the stroke again from the
                // start; it leaves the undo list, so the next undo reaches the stroke before it.
                tempRequest.currPosition = tempRequest.startPos;
                tempRequest.currentStep = 0;
                // The caller's value replaces modValue for the replay, while the path, radius and
                // type stay unchanged. The stopwatch is not reset, so the first replayed step can
                // fire on the next Update.
                tempRequest.modValue = value;
                tempRequest.isUndo = true;
                BravoRaEngine.majikWand.undoRequests.RemoveAt(index);
                MajikWand.TerrainMod(tempRequest);
            }

        }

        /// <summary>
        /// Looks at terrain point.
        /// </summary>
        /// <param name="objectLibrary">The object library.</param>
        /// <returns></returns>
        public Vector3 LookAtTerrainPoint(ObjectLibrary objectLibrary, Player player)
        {
            // Returns the aimed-at terrain cell as (grid X, terrain height, grid Z), or (-1, -1,
            // -1) on a miss. player.targetObject stays NONE unless a terrain point is found.
            Vector3 currentPosition = new Vector3();
            Vector3 lastPosition = new Vector3(-1);
            Vector3 normal = new Vector3();
            Vector3 terrainPoint = new Vector3(-1);
            normal = player.mass.normalVector;
            currentPosition = player.mass.currentPosition;
            player.targetObject = Enums_Engine.ObjectType.NONE;

            // Marches from the player's position one normalVector per step, for up to
            // TERRAIN_MOD_RANGE steps. Samples outside the collision map in X or Z are skipped,
            // but the march goes on, so the ray can re-enter the map.
            for (int i = 0; i < Statics_Engine.PlayerSettings.TERRAIN_MOD_RANGE; i++)
            {
                currentPosition += normal;
                if (currentPosition.X < 0 || currentPosition.X >= Statics_Engine.TerrainSettings.collisionMapSize
                    || currentPosition.Z >= Statics_Engine.TerrainSettings.collisionMapSize || currentPosition.Z < 0)
                {
                    continue;
                }
                lastPosition = currentPosition;

                // A hit is the first sample lying below the terrain height of its cell. The cell
                // is world X and Z divided by terrainScaleFactor, so with a factor of 10, a sample
                // at X 250 reads cell 25.
                if (currentPosition.Y < objectLibrary.terrain.GetTerrainHeight((int)currentPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor, (int)currentPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor))
                {
                    player.targetObject = Enums_Engine.ObjectType.TERRAIN;
                    terrainPoint.X = (int)(currentPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor);
                    terrainPoint.Z = (int)(currentPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);
                    terrainPoint.Y = objectLibrary.terrain.GetTerrainHeight((int)currentPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor, (int)currentPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);

                    // While terrain modding is enabled, the first hit is locked into
                    // terrainModTarget and returned on later calls, so the edit point holds still
                    // as the player turns. Vector3.Zero means nothing is locked.
                    if (player.terrainModEnabled)
                    {
                        if (player.terrainModTarget == Vector3.Zero)
                        {
                            player.terrainModTarget = terrainPoint;
                        }
                        else
                        {
                            terrainPoint = player.terrainModTarget;
                        }
                    }
                    return terrainPoint;
                }

            }
            // With no hit, a view whose normal.Y is below 0.2 falls back to the cell under the
            // last in-map sample. lastPosition keeps its -1 start when no sample was inside the
            // map, which fails this test.
            if (terrainPoint.X < 0)
            {
                if (normal.Y < 0.2f)
                {
                    if (lastPosition.X > 0)
                    {
                        player.targetObject = Enums_Engine.ObjectType.TERRAIN;
                        terrainPoint.X = (int)(lastPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor);
                        terrainPoint.Z = (int)(lastPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);
                        terrainPoint.Y = objectLibrary.terrain.GetTerrainHeight((int)lastPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor, (int)lastPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);
                    }
                }
            }

            if (player.terrainModEnabled)
            {
                if (player.terrainModTarget == Vector3.Zero)
                {
                    // A miss (-1) is not locked in.
                    player.terrainModTarget = terrainPoint.X < 0 ? Vector3.Zero : terrainPoint;
                }
                else
                {
                    terrainPoint = player.terrainModTarget;
                }
            }
            return terrainPoint;
        }

        /// <summary>
        /// Looks at object.
        /// </summary>
        /// <param name="objectLibrary">The object library.</param>
        /// <param name="player">The player.</param>
        /// <returns></returns>
        public Vector3 LookAtObject(ObjectLibrary objectLibrary, Player player)
        {
            // Uses the same march as LookAtTerrainPoint but stops at the first living player
            // within that player's bounding radius. It returns (X, playerIndex, Z), with the index
            // carried in Y rather than a height.
            Vector3 currentPosition = new Vector3();
            Vector3 lastPosition = new Vector3(-1);
            Vector3 normal = new Vector3();
            Vector3 pickedVector = new Vector3(-1);
            currentPosition = player.mass.currentPosition;
            normal = player.mass.normalVector;
            player.targetObject = Enums_Engine.ObjectType.NONE;

            for (int i = 0; i < Statics_Engine.PlayerSettings.TERRAIN_MOD_RANGE; i++)
            {
                currentPosition += normal;
                if (currentPosition.X < 0 || currentPosition.X >= Statics_Engine.TerrainSettings.collisionMapSize
                    || currentPosition.Z >= Statics_Engine.TerrainSettings.collisionMapSize || currentPosition.Z < 0)
                {
                    continue;
                }
                lastPosition = currentPosition;
                LinkedList<Mass> others = new LinkedList<Mass>();
                if (others.Count != 0)
                {
                    int index = 0;
                    foreach (Mass mass in others)
                    {
                        if (mass != null && (mass.gameObjectPointer != null))
                        {
                            if (Vector3.Distance(mass.currentPosition, currentPosition) <= mass.boundingVolume.radius)
                            {
                                player.targetObject = mass.objectType;
                                pickedVector = new Vector3(currentPosition.X, index, currentPosition.Z);
                                return pickedVector;
                            }
                        }
                        index++;
                    }
                }
                foreach (Player human in objectLibrary.humans)
                {
                    if (human.IsAlive() && human != player)
                    {
                        if (Vector3.Distance(human.mass.currentPosition, currentPosition) <= human.mass.boundingVolume.radius)
                        {
                            player.targetObject = human.mass.objectType;
                            // Callers must read Y as a player index here, not as a position.
                            pickedVector = new Vector3(currentPosition.X, human.playerIndex, currentPosition.Z);
                            return pickedVector;
                        }
                    }
                }
                foreach (Player robot in objectLibrary.bots)
                {
                    if (robot.IsAlive())
                    {
                        if (Vector3.Distance(robot.mass.currentPosition, currentPosition) <= robot.mass.boundingVolume.radius)
                        {
                            player.targetObject = robot.mass.objectType;
                            pickedVector = new Vector3(currentPosition.X, robot.playerIndex, currentPosition.Z);
                            return pickedVector;
                        }
                    }
                }
                // Terrain blocks the view: a sample below the ground ends the search with a miss
                // of (-1, -1, -1).
                if (currentPosition.Y < objectLibrary.terrain.GetTerrainHeight((int)currentPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor, (int)currentPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor))
                {
                    return new Vector3(-1);
                }

            }
            return new Vector3(-1);
        }
    }
}
