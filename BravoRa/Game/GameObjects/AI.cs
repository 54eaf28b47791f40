/*
 * Drives a computer-controlled opponent each frame by layering a perception-and-decision step on
 * top of the player update. Update first fills a per-frame percept from hits, health, manna and a
 * periodic vision query. It picks an AI state from those percepts. UpdateState then runs that
 * state's logic, which steers through Rotate and Translate and may change the state again for the
 * next frame. Target and avoid positions use (-1,-1,-1) to mean "none". Load must run before
 * Update, because it starts the vision stopwatch, sets the vision interval and binds the vision
 * draw delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.Globals;
using BravoRa.Game.Globals;
using BravoRa.Engine.GameObjects;
using BravoRa.Engine.Init;
using BravoRa.Stream;

namespace BravoRa.Game.GameObjects
{
    public class AI : Player
    {
        /// <summary>
        /// Gives the mass a back-reference to this object and creates the vision helper that
        /// UpdatePercepts queries.
        /// </summary>
        public AI(Load gameObjectLoader)
            : base(gameObjectLoader)
        {
            mass.objectType = Enums_Engine.ObjectType.AI;
            mass.gameObjectPointer = this;
            mass.scale = g2lScale;
            aiVision = new AIVision();
        }

        public void SpawnPlayer(ObjectLibrary objectLibrary)
        {
            // Terrain is sampled at world X/Z divided by the terrain scale factor. The spawn point
            // is lifted onto the ground before the base spawn uses it.
            spawnPosition.Y = objectLibrary.terrain.GetTerrainHeight(
                spawnPosition.X / Statics_Engine.TerrainSettings.terrainScaleFactor,
                spawnPosition.Z / Statics_Engine.TerrainSettings.terrainScaleFactor);
            base.SpawnPlayer();
            // Set after base.SpawnPlayer so the AI maximum replaces whatever health the base spawn
            // leaves.
            health = Statics_Game.AISettings.AI_MAX_HEALTH;
        }

        public override bool Load(ObjectLibrary objectLibrary)
        {
            // A failed base load returns false before any AI state, timer or delegate is set up.
            if (!base.Load(objectLibrary))
            {
                return false;
            }

            health = Statics_Game.AISettings.AI_MAX_HEALTH;
            manna = 100;
            aiState = Enums_Engine.AIState.IDLE;
            aiAttackState = Enums_Engine.AIAttackState.PURSUE;
            runAIVisionUpdate.Reset();
            runAIVisionUpdate.Start();
            // A higher intelligence gives more frequent vision queries. For example, intelligence
            // 7 gives (20 - 7) * 25 = 325 ms, and intelligence 20 gives 0, which means a query on
            // every frame.
            AIVISION_UPDATE_TIME_MILLI = (20 - Statics_Game.AISettings.AI_INTELLIGENCE) * 25;
            aiVision.DrawObjLibAIVision = new AIVision.AIVisionDelegate(objectLibrary.DrawAIVision);
            return true;
        }

        /// <summary>
        /// Returns the unsigned angle in radians (0 to pi) between the target and the facing,
        /// measured in the XZ plane only. A zero-length direction, or a dot product that rounding
        /// pushes past 1, makes Acos return NaN; MoveTowardDirection treats NaN as already aligned.
        /// </summary>
        private float AngleToDirection(Vector3 direction)
        {
            Vector2 target = new Vector2(direction.X, direction.Z);
            target.Normalize();
            Vector2 facing = new Vector2(mass.normalVector.X, mass.normalVector.Z);
            facing.Normalize();
            return (float)Math.Acos(Vector2.Dot(target, facing));
        }

        /// <summary>
        /// Uses the Y component of cross(target, facing) to pick a side. With target (1,0,0) and
        /// facing (0,0,1), Y is -1, so the result is LEFT. With target (-1,0,0) it is +1, so the
        /// result is RIGHT. Collinear vectors and values below 0.01 also give LEFT.
        /// </summary>
        private Enums_Engine.TurnDirection DirectionToOrientation(Vector3 direction)
        {
            Vector3 target = new Vector3(direction.X, 0, direction.Z);
            target.Normalize();
            Vector3 normalDir = new Vector3(mass.normalVector.X, 0, mass.normalVector.Z);
            normalDir.Normalize();

            Vector3 cross = Vector3.Cross(target,normalDir);
            if(cross.Y < 0.01)
            {
                return Enums_Engine.TurnDirection.LEFT;
            }

            return Enums_Engine.TurnDirection.RIGHT;
        }

        private void MoveTowardDirection(Vector3 direction)
        {
            float angleToDirection = AngleToDirection(direction);
            // Below 0.1 rad (about 5.7 degrees), or when the angle is NaN, the AI stops turning
            // and makes a Rotate call with only its second component set.
            if (float.IsNaN(angleToDirection) || angleToDirection < 0.1)
            {
                Rotate(new Vector2(0.0f, 10.0f));
            }
            else
            {
                // The turn side is chosen only once and kept until something resets it to NOT_SET, so
                // the opponent does not flip back and forth while crossing the target line.
                if (turnDirection == Enums_Engine.TurnDirection.NOT_SET)
                {
                    turnDirection = DirectionToOrientation(direction);
                }
                if (turnDirection == Enums_Engine.TurnDirection.LEFT)
                {
                    Rotate(new Vector2(0.05f, 0.0f));
                }
                else
                {
                    Rotate(new Vector2(-0.05f, 0.0f));
                }
            }
        }

        private Vector3 GetClosestPlayerInView()
        {
            // The (-1,-1,-1) sentinel is returned when nothing qualifies. Attack and evade logic
            // compare against this same value.
            Vector3 result = new Vector3(-1);
            if (percept.playersInView.Count == 0)
            {
                return result;
            }

            // Starting at 100000 means any player farther than that is never chosen. If every
            // player is that far, the sentinel is returned.
            float distToPlayer = 100000;
            for (int i = 0; i < percept.playersInView.Count; ++i)
            {
                Vector3 toPlayer = percept.playersInView[i] - mass.currentPosition;
                float thisDist = toPlayer.Length();
                if (thisDist < distToPlayer)
                {
                    result = percept.playersInView[i];
                    distToPlayer = thisDist;
                }
            }
            return result;
        }

        private bool DoSmarterThing()
        {
            // Next(1000) yields 0 to 999. With intelligence 7 the threshold is 700 - 5 = 695, so
            // this returns true 695 times in 1000.
            int randNum = rand.Next(1000);
            return (randNum < (Statics_Game.AISettings.AI_INTELLIGENCE * 100 - HYSTERESIS_AMOUNT)) ? true : false;
        }

        private bool DoDumberThing()
        {
            // With intelligence 7 this is true only for 706 to 999, which is 294 times in 1000.
            // The two checks leave a dead band between them.
            int randNum = rand.Next(1000);
            return (randNum > (Statics_Game.AISettings.AI_INTELLIGENCE * 100 + HYSTERESIS_AMOUNT)) ? true : false;
        }

        public override void Update(ref ObjectLibrary objectLibrary)
        {
            // The force, scale and ground-level Y are applied before the alive check, so they
            // apply to dead AIs as well.
            mass.AddForce(g2lForce);
            mass.scale = g2lScale;
            mass.currentPosition.Y = 0;
            if (!IsAlive())
            {
                return;
            }
            terrainModEnabled = false;
            UpdatePercepts(objectLibrary);

            // Being hit by a particle outranks seeing a player. The turn is set toward the side
            // that was hit, but only when the AI is not already attacking or evading, so an
            // ongoing fight or escape keeps its own steering.
            if (percept.hitLeftByParticle || percept.hitRightByParticle)
            {
                if (aiState != Enums_Engine.AIState.ATTACK && aiState != Enums_Engine.AIState.EVADE)
                {
                    if (percept.hitRightByParticle)
                    {
                        turnDirection = Enums_Engine.TurnDirection.RIGHT;
                    }
                    else
                    {
                        turnDirection = Enums_Engine.TurnDirection.LEFT;
                    }
                    aiState = Enums_Engine.AIState.ATTACK;
                }
            }
            else if(percept.playersInView.Count > 0)
            {
                // This stored position is a snapshot. The attack and evade logic keep chasing it
                // until a later vision update replaces it.
                playerToAttack = GetClosestPlayerInView();

                // NEUTRAL health, or HIGH health with NEUTRAL manna, leaves the state unchanged.
                // Low health favours evading, and high health with high manna favours attacking,
                // each with the intelligence-based chance.
                if (percept.healthAmount == Enums_Engine.AmountType.LOW)
                {
                    if (DoSmarterThing())
                    {
                        aiState = Enums_Engine.AIState.START_EVADE;
                    }
                    else
                    {
                        aiState = Enums_Engine.AIState.ATTACK;
                    }
                }
                else if (percept.healthAmount == Enums_Engine.AmountType.HIGH)
                {
                    if (percept.mannaAmount == Enums_Engine.AmountType.LOW)
                    {
                        if (DoSmarterThing())
                        {
                            aiState = Enums_Engine.AIState.START_EVADE;
                        }
                        else
                        {
                            aiState = Enums_Engine.AIState.ATTACK;
                        }
                    }
                    else if (percept.mannaAmount == Enums_Engine.AmountType.HIGH)
                    {
                        if (DoSmarterThing())
                        {
                            aiState = Enums_Engine.AIState.ATTACK;
                        }
                        else
                        {
                            aiState = Enums_Engine.AIState.START_EVADE;
                        }
                    }
                }
            }
            else if (percept.hitTerrain == Enums_Engine.TerrainType.HIGH)
            {
                aiState = Enums_Engine.AIState.IDLE;
            }
            // This runs after the other branches, so medium or low terrain contact overrides any
            // state chosen above.
            if (percept.hitTerrain == Enums_Engine.TerrainType.MEDIUM || percept.hitTerrain == Enums_Engine.TerrainType.LOW)
            {
                aiState = Enums_Engine.AIState.IDLE;
            }
            UpdateState(objectLibrary);
            // The sum is computed from this frame's state logic just before base.Update runs.
            attackAmount = shootAmount + defendAmount;
            base.Update(ref objectLibrary);
        }

        private void UpdatePercepts(ObjectLibrary objectLibrary)
        {
            // Clears all flags and the visible-player list each frame. As a result, playersInView
            // is non-empty only on frames where the vision query below actually runs.
            percept.init();

            // Hit sides are read from hitWhere and then cleared further down, so each recorded hit
            // is reported in one frame only.
            if (hitWhere.Contains(Enums_Engine.HitWhere.LEFT))
            {
                percept.hitLeftByParticle = true;
            }
            if (hitWhere.Contains(Enums_Engine.HitWhere.RIGHT))
            {
                percept.hitRightByParticle = true;
            }

            // The hysteresis band around the threshold keeps small changes from flipping the
            // reading. With LOWHEALTH 50 and a band of 5, health below 45 is LOW, above 55 is
            // HIGH, and 45 to 55 is NEUTRAL. Manna uses the same band.
            if (health < LOWHEALTH - HYSTERESIS_AMOUNT)
            {
                percept.healthAmount = Enums_Engine.AmountType.LOW;
            }
            else if (health > LOWHEALTH + HYSTERESIS_AMOUNT)
            {
                percept.healthAmount = Enums_Engine.AmountType.HIGH;
            }
            else
            {
                percept.healthAmount = Enums_Engine.AmountType.NEUTRAL;
            }

            if (manna < LOWMANNA - HYSTERESIS_AMOUNT)
            {
                percept.mannaAmount = Enums_Engine.AmountType.LOW;
            }
            else if (manna > LOWMANNA + HYSTERESIS_AMOUNT)
            {
                percept.mannaAmount = Enums_Engine.AmountType.HIGH;
            }
            else
            {
                percept.mannaAmount = Enums_Engine.AmountType.NEUTRAL;
            }

            hitWhere.Clear();

            if (Statics_Game.AISettings.aiSwitches.enableAIVisionSearch)
            {
                // Restarting the stopwatch here spaces the queries by AIVISION_UPDATE_TIME_MILLI.
                if (runAIVisionUpdate.ElapsedMilliseconds >= AIVISION_UPDATE_TIME_MILLI)
                {
                    runAIVisionUpdate.Reset();
                    runAIVisionUpdate.Start();
                    ShaderParameters.DrawFX.numberOfPlayers.SetValue(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                    // The fog range grows with intelligence: intelligence 7 gives a start of 6000
                    // and an end of 7000. These shader values are set right before the vision
                    // query.
                    ShaderParameters.DrawFX.fogEnd.SetValue(Statics_Game.AISettings.AI_INTELLIGENCE * 1000);
                    ShaderParameters.DrawFX.fogStart.SetValue(Statics_Game.AISettings.AI_INTELLIGENCE * 1000 - 1000);
                    ShaderParameters.AIVisionFX.numberOfPlayers.SetValue(Statics_Engine.SystemSettings.TOTAL_PLAYERS);
                    percept.playersInView = aiVision.GetVisiblePlayers(mass.currentPosition, mass.normalVector, mass.upVector);
                }
            }
        }
        private void UpdateState(ObjectLibrary objectLibrary)
        {
            // IDLE runs regardless of the switches. Every other state does nothing while its
            // switch is off, and the state stays as it is.
            if (aiState == Enums_Engine.AIState.IDLE)
            {
                idleLogic();
            }
            else if(Statics_Game.AISettings.aiSwitches.enableGoTo && aiState == Enums_Engine.AIState.GOTO)
            {
                gotoLogic();
            }
            else if (Statics_Game.AISettings.aiSwitches.enableDefaultSearch && aiState == Enums_Engine.AIState.SEARCH_MODE)
            {
                searchLogic();
            }
            else if (Statics_Game.AISettings.aiSwitches.enableAttack && aiState == Enums_Engine.AIState.ATTACK)
            {
                attackLogic();
            }
            else if (Statics_Game.AISettings.aiSwitches.enableEvade && aiState == Enums_Engine.AIState.START_EVADE)
            {
                startEvadeLogic();
            }
            else if (Statics_Game.AISettings.aiSwitches.enableEvade && aiState == Enums_Engine.AIState.EVADE)
            {
                evadeLogic(objectLibrary);
            }
        }

        private void evadeLogic(ObjectLibrary objectLibrary)
        {
            // The avoided position was copied in startEvadeLogic, so the AI keeps fleeing that
            // spot even if playerToAttack changes.
            if (playerToAvoid != new Vector3(-1))
            {
                Vector3 vecToPlayer = playerToAvoid - mass.currentPosition;
                // Steering toward the negated vector turns the AI away from the avoided player.
                MoveTowardDirection(-vecToPlayer);
                if (vecToPlayer.Length() > ATTACK_RADIUS)
                {
                    aiState = Enums_Engine.AIState.ATTACK;
                }
                // A particle hit while fleeing drops the AI to IDLE and ends the evade this frame.
                if (percept.hitLeftByParticle || percept.hitRightByParticle)
                {
                    aiState = Enums_Engine.AIState.IDLE;
                    return;
                }
            }
            else
            {
                aiState = Enums_Engine.AIState.ATTACK;
            }
        }

        private void startEvadeLogic()
        {
            if (playerToAttack != new Vector3(-1))
            {
                Vector3 vecToPlayer = playerToAttack - mass.currentPosition;

                // Within 95 units (radius 100 minus the band of 5), the AI commits to evading with
                // a fresh turn choice. Beyond 105 it attacks instead. Between 95 and 105 it stays
                // in START_EVADE and re-checks on the next frame.
                if (vecToPlayer.Length() < ATTACK_RADIUS - HYSTERESIS_AMOUNT)
                {
                    turnDirection = Enums_Engine.TurnDirection.NOT_SET;
                    playerToAvoid = playerToAttack;
                    aiState = Enums_Engine.AIState.EVADE;
                }
                else if (vecToPlayer.Length() > ATTACK_RADIUS + HYSTERESIS_AMOUNT)
                {
                    aiState = Enums_Engine.AIState.ATTACK;
                }
            }
            else
            {
                aiState = Enums_Engine.AIState.ATTACK;
            }
        }

        private void attackLogic()
        {
            if (playerToAttack != new Vector3(-1))
            {
                Vector3 vecToPlayer = playerToAttack - mass.currentPosition;
                // Pursue turns toward the target and, once it is within ATTACK_RADIUS, hands over
                // to Destroy, which goes back to Pursue when the target is farther again.
                if (aiAttackState == Enums_Engine.AIAttackState.NONE)
                {
                    // NONE spends one frame resetting the turn latch before pursuit starts, so the
                    // side is chosen fresh for this target.
                    turnDirection = Enums_Engine.TurnDirection.NOT_SET;
                    aiAttackState = Enums_Engine.AIAttackState.PURSUE;
                }
                else if (aiAttackState == Enums_Engine.AIAttackState.PURSUE)
                {
                    MoveTowardDirection(vecToPlayer);
                    if (vecToPlayer.Length() <= ATTACK_RADIUS)
                    {
                        aiAttackState = Enums_Engine.AIAttackState.DESTROY;
                    }
                }
                else if (aiAttackState == Enums_Engine.AIAttackState.DESTROY)
                {
                    destroyLogic(vecToPlayer);
                }
                if (percept.hitLeftByParticle || percept.hitRightByParticle)
                {
                    // Being hit during an attack adds a Translate of (0, -1) on top of the attack
                    // movement.
                    Translate(new Vector2(0, -1));
                }
            }
            else
            {
                // With no target the amounts are zeroed and the state stays ATTACK, so each frame
                // repeats this until a target appears.
                shootAmount = 0;
                defendAmount = 0;
                attackAmount = 0;
                aiState = Enums_Engine.AIState.ATTACK;
            }
        }

        private void destroyLogic(Vector3 vecToPlayer)
        {
            // Unlike MoveTowardDirection, the turn side is recomputed every frame here, and the
            // turn step is 0.1 rather than 0.05.
            turnDirection = DirectionToOrientation(vecToPlayer);
            if (turnDirection == Enums_Engine.TurnDirection.LEFT)
            {
                Rotate(new Vector2(-0.1f, 0.0f));
            }
            else if (turnDirection == Enums_Engine.TurnDirection.RIGHT)
            {
                Rotate(new Vector2(0.1f, 0.0f));
            }

            float angle = AngleToDirection(vecToPlayer);
            // Leaving the radius clears the turn latch so pursuit picks a fresh side. Inside the
            // radius, AttackPlayer fires on every frame.
            if (vecToPlayer.Length() > ATTACK_RADIUS)
            {
                turnDirection = Enums_Engine.TurnDirection.NOT_SET;
                aiAttackState = Enums_Engine.AIAttackState.PURSUE;
            }
            else
            {
                AttackPlayer();    
            }
        }

        private void searchLogic()
        {
            // Makes a single rotation toward the latched side and then hands over to ATTACK on the
            // next frame.
            if (turnDirection == Enums_Engine.TurnDirection.LEFT)
            {
                Rotate(new Vector2(-0.1f, 0.0f));
            }
            else if (turnDirection == Enums_Engine.TurnDirection.RIGHT)
            {
                Rotate(new Vector2(0.1f, 0.0f));
            }
            aiState = Enums_Engine.AIState.ATTACK;
        }

        private void gotoLogic()
        {
            // The full XZ offset to the destination is used both to steer and as the Translate
            // argument.
            Vector3 tryToGoTo = new Vector3(randomDestination.X - mass.currentPosition.X, 0, randomDestination.Z - mass.currentPosition.Z);
            MoveTowardDirection(tryToGoTo);
            Translate(new Vector2(tryToGoTo.X, tryToGoTo.Z));
            // Arrival means being within 5 units on both axes. For example, from (100,0,100)
            // toward (103,0,96) the offset is (3,-4), so the AI returns to IDLE.
            if (Math.Abs(tryToGoTo.X) < 5 && Math.Abs(tryToGoTo.Z) < 5)
            {
                aiState = Enums_Engine.AIState.IDLE;
            }
        }

        private void idleLogic()
        {
            if (DoSmarterThing())
            {
                // Next's upper bound is exclusive, so each coordinate falls in 0 to
                // collisionMapSize - 1. The turn latch is cleared so the walk chooses a new side.
                randomDestination = new Vector3(rand.Next(0, Statics_Engine.TerrainSettings.collisionMapSize), 0,
                    rand.Next(0, Statics_Engine.TerrainSettings.collisionMapSize));
                turnDirection = Enums_Engine.TurnDirection.NOT_SET;
                aiState = Enums_Engine.AIState.GOTO;
                mass.AddForce(g2lForce);
            }
        }

        private void AttackPlayer()
        {
            // Next(3) yields 0, 1 or 2, picking one of the three attack types with equal chance.
            int number = rand.Next(3);
            switch (number)
            {
                case 0:
                    lastModeSelected = Enums_Engine.AttackType.EARTH;
                    break;

                case 1:
                    lastModeSelected = Enums_Engine.AttackType.WATER;
                    break;

                case 2:
                    lastModeSelected = Enums_Engine.AttackType.WIND;
                    break;
            }
            shootAmount = 1.0f;
            // Magnitude and temperature are each drawn from 0 to 49.
            attackMagnitude = rand.Next(50);
            attackTemperature = rand.Next(50);
        }

        /// <summary>
        /// Holds one frame's perceptions. UpdatePercepts rebuilds them through init before Update
        /// reads them.
        /// </summary>
        private class PerceptInterface
        {
            public Enums_Engine.TerrainType hitTerrain;
            public Enums_Engine.ObjectType upcomingTerrain;
            public bool hitLeftByParticle;
            public bool hitRightByParticle;
            public Enums_Engine.AmountType mannaAmount;
            public Enums_Engine.AmountType healthAmount;
            public List<Vector3> playersInView = new List<Vector3>(); 
            public void init()
            {
                hitTerrain = Enums_Engine.TerrainType.NONE;
                hitLeftByParticle = false;
                hitRightByParticle = false;
                playersInView.Clear();
                mannaAmount = Enums_Engine.AmountType.NEUTRAL;
                healthAmount = Enums_Engine.AmountType.NEUTRAL;
                upcomingTerrain = Enums_Engine.ObjectType.NONE;
            }
        }

        /// <summary>
        /// aiState selects the per-frame logic in UpdateState. aiAttackState is a sub-state that
        /// only attackLogic and destroyLogic use.
        /// </summary>
        Enums_Engine.AIState aiState;
        Enums_Engine.AIAttackState aiAttackState;

        Stopwatch jumpTimer;

        PerceptInterface percept = new PerceptInterface();

        /// <summary>
        /// NOT_SET lets MoveTowardDirection choose a side once. Other code sets it back to NOT_SET
        /// whenever a new goal or target starts.
        /// </summary>
        Enums_Engine.TurnDirection turnDirection = Enums_Engine.TurnDirection.NOT_SET;
        Random rand = new Random();
        Vector3 randomDestination = new Vector3();
        int ATTACK_RADIUS = 100;
        /// <summary>
        /// The same band of 5 is used for the health and manna readings, the evade distances and
        /// the intelligence chance checks.
        /// </summary>
        float HYSTERESIS_AMOUNT = 5.0f;
        int LOWHEALTH = 50;
        int LOWMANNA = 50;
        int JUMP_DELAY = 1;
        AIVision aiVision;

        Stopwatch runAIVisionUpdate = new Stopwatch();

        int AIVISION_UPDATE_TIME_MILLI;

        /// <summary>
        /// (-1,-1,-1) marks "no target". GetClosestPlayerInView returns the same value when it
        /// finds none.
        /// </summary>
        Vector3 playerToAttack = new Vector3(-1);
        Vector3 playerToAvoid = new Vector3(-1);

        float shootAmount;
        float defendAmount;
        /// <summary>
        /// Both are public and reapplied to the mass at the start of every Update, so changing them
        /// takes effect on the next frame.
        /// </summary>
        public Vector3 g2lForce = new Vector3(1, 0, 1);
        public Vector3 g2lScale = new Vector3(3.7f, 3.7f, 3.7f);
    }
}
