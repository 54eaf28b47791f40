/*
 * Drives the on-screen overlay and gamepad vibration for a Player bound to a game controller. Load
 * builds two HeadsUpDisplay instances once: a live one with bars, labels, full-screen flash
 * overlays and a five-slot attack-mode spinner, and a death screen with one text line. It stores
 * the integer handles that every later call uses to address those elements. Each Update refreshes
 * the live HUD, runs the base update, turns one-shot indicator flags into timed flashes, mixes
 * queued vibration events into the motors and rewrites the death message. The layout factors are
 * shared by the create, resize and revert paths and by the per-frame bar sizing, and DrawHUD
 * chooses which HUD to draw from IsAlive.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using BravoRa.Engine.Init;
using BravoRa.Engine.Globals;
using BravoRa.Engine.ObjectLib;
using BravoRa.Engine.UserInterface;
using BravoRa.Engine.GameObjects;


using BravoRa.Stream;

using BravoRa.Game.Globals;

namespace BravoRa.Game.GameObjects
{
    /// <summary>
    /// Adds a per-player HUD, a death screen and controller vibration to Player; the HUD element
    /// handles below hold meaningful values only after Load has called CreateHUD.
    /// </summary>
    public class Human : Player
    {
        /// <summary>
        /// CreateHUD replaces both with player-indexed instances; until it runs, these empty
        /// placeholders are what DrawHUD draws.
        /// </summary>
        public HeadsUpDisplay HUD = new HeadsUpDisplay();
        public HeadsUpDisplay deadHUD = new HeadsUpDisplay();

        /// <summary>
        /// Used as a half-size when centring the crosshair: its position is the window centre minus
        /// targetSize * 2 / 2, e.g. 640 - 50 = 590 on a 1280-wide window.
        /// </summary>
        private int targetSize = 50;

        /// <summary>
        /// Window size is read once at construction; every layout formula uses these copies, so
        /// later changes to the render settings are not seen here.
        /// </summary>
        private float GameWindowWidth = Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH;
        private float GameWindowHeight = Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT;


        /// <summary>
        /// Refreshed from the player settings in every UpdateHUD; CreateHUD runs before that, so
        /// the name label starts as just "Name: ".
        /// </summary>
        private string sName = "";

        //Instructions about movement
        private string movementInstructions = " W - walk forward\r\n A - walk left\r\n S - walk backward\r\n D - walk right\r\n Space - jump\r\n Mouse - camera";

        /// <summary>
        /// Shown in the dialogue box and also measured with the Arial font to offset both the
        /// dialogue and the movement text.
        /// </summary>
        private string instructions = "Press F10 to access the compiler";

        /// <summary>
        /// Top-left of the dialogue box: a quarter of the window width across and half its height
        /// down, e.g. (320, 512) in a 1280×1024 window.
        /// </summary>
        private Vector2 centerLocation = new Vector2(Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH / 4, Statics_Stream.RenderSettings.GAME_WINDOW_HEIGHT / 2);

        /// <summary>
        /// Shared by CreateHUD, ResizeHUD, RevertHUD and the bar heights in UpdateHUD; whichever of
        /// the three layout methods ran last decides what the bars use.
        /// </summary>
        private float sizeRatioH, sizeRatioW, scaleX, scaleY;

        /* Integers that mark the various HUD elements */
        private int hudDamageIndicator,
                    hudMannaGainIndicator,
                    hudKeyIndicator,
                    hudMovementType,
                    hudWeaponSelect,
                    plungerMana,
                    plungerHealth,
                    hudTargetIndex,
                    hudKillsIndex,
                    mainSpinner,
                    hudKeysIndex,
                    keysCollected,
                    dhudKilledByIndex,
                    hudDPadGlyph,
                    hudDPadRetical,
                    width,
                    manaIndex,
                    healthIndex,
                    hudGameTimer,
                    hudLocationMap, 
                    hudLeftBackground, 
                    hudRightBackground;
        /* Viewport variable (For HUD placement maybe?) */
        private Viewport viewport;
        /* Textures that contain the images that will be drawn to the screen */
        private Texture2D borderTexture_top, 
                          borderTexture_side,
                          hudMannaGainTexture, 
                          hudDamageTexture, 
                          hudKeyTexture, 
                          hudLeftBackgroundTexture,
                          hudRightBackgroundTexture,
                          healthBarTexture,
                          manaBarTexture,
                          targetTexture,
                          earthHUDTexture,
                          fireHUDTexture,
                          airHUDTexture,
                          waterHUDTexture,
                          terrainModHUDTexture,
                          dialogueBoxTexture;
        /// <summary>
        /// Handles returned by the HUD's Add methods; later calls reach these elements only through
        /// them.
        /// </summary>
        private int playerNameIndex;
        private int dialogueBoxIndex;
        private int dialogueIndex;
        private int moveInstructionIndex;
        private int experiencePointsIndex;
        private int coinsCollectedIndex;
        /// <summary>
        /// Game clock in minutes:seconds form, rebuilt on every UpdateHUD.
        /// </summary>
        private string timing;

        /// <summary>
        /// Viewport of the first camera, captured at construction; ResizeHUD and RevertHUD size
        /// against it rather than against the viewport passed to CreateHUD.
        /// </summary>
        private Viewport originalViewport = Statics_Stream.RenderSettings.cameraList[0].viewport;

        /// <summary>
        /// When false, AddRumble ignores new events, but events already queued still expire and
        /// UpdateRumble still writes to the motors.
        /// </summary>
        public bool          rumbleEnabled = true;
        /// <summary>
        /// Running per-motor totals of all active events; expiring events subtract what they
        /// contributed.
        /// </summary>
        private float        leftRumbleAmount = 0.0f, 
                             rightRumbleAmount = 0.0f;

        /// <summary>
        /// Holds at most five active events, a limit enforced in AddRumble.
        /// </summary>
        private List<RumbleEvent> rumbleEventList = new List<RumbleEvent>();

        /// <summary>
        /// Restarted by every AddRumble; once 300 ms pass with no new event, UpdateRumble zeroes
        /// the motors and drops all events each frame until another event arrives. Before the first
        /// AddRumble it is not running and reads 0.
        /// </summary>
        private Stopwatch    stopAllRumble = new Stopwatch();

        /// <summary>
        /// Cap applied to each running total in AddRumble.
        /// </summary>
        private float MAX_RUMBLE_VALUE = 1.0f;
        private int   STOP_ALL_RUMBLETIME_MILLI = 300,
                      DAMAGE_INDICATOR_TIME_MILLI = 500; // in ms

        /// <summary>
        /// Runs while the red damage flash is up; UpdateHUD hides the flash at 500 ms, then stops
        /// and resets the timer so the check stays idle.
        /// </summary>
        private Stopwatch damageIndicatorTimer = new Stopwatch();

        private int   MANNA_GAIN_INDICATOR_TIME_MILLI = 500; // in ms

        private Stopwatch mannaIndicatorTimer = new Stopwatch();

        private int   KEY_INDICATOR_TIME_MILLI = 500; // in ms

        private Stopwatch keyIndicatorTimer = new Stopwatch();

        /// <summary>
        /// One timed vibration contribution; its amounts record what it added to the running
        /// totals, possibly trimmed by the clamping in AddRumble.
        /// </summary>
        private class RumbleEvent
        {
            public float leftRumbleAmount;
            public float rightRumbleAmount;
            public int rumbleDuration;

            public Stopwatch  timer;

            /// <summary>
            /// A fresh event has zero duration and an unstarted timer, so HasStopped reports true
            /// until Activate is called.
            /// </summary>
            public RumbleEvent()
            {
                leftRumbleAmount = 0.0f;
                rightRumbleAmount = 0.0f;
                rumbleDuration = 0;
                timer = new Stopwatch();
            }

            /// <summary>
            /// A new stopwatch is started here, so the duration counts from this call.
            /// </summary>
            public void Activate(float left, float right, int duration)
            {
                leftRumbleAmount = left;
                rightRumbleAmount = right;
                rumbleDuration = duration;

                timer = Stopwatch.StartNew();
            }

            /// <summary>
            /// Expiry is only noticed when UpdateRumble polls, so a 50 ms event ends on the first
            /// frame at or after 50 ms.
            /// </summary>
            public bool HasStopped()
            {
                if(timer.ElapsedMilliseconds >= rumbleDuration)
                {
                    return true;
                }
                return false;
            }


        }


        /// <summary>
        /// Empties the rumble queue and tags the physics mass as a player object that points back
        /// at this instance.
        /// </summary>
        public Human(Load gameObjectLoader) : base(gameObjectLoader)
        {
            rumbleEventList.Clear();
            mass.objectType = Enums_Engine.ObjectType.PLAYER;
            mass.gameObjectPointer = this;
        }

        /// <summary>
        /// The HUD is built only if the base load succeeds; on failure every handle field stays at
        /// its default 0 and the placeholder HUDs remain.
        /// </summary>
        public override bool Load(ObjectLibrary objectLibrary)
        {
            if(!base.Load(objectLibrary))
            {
                return false;
            }

            CreateHUD(Statics_Stream.RenderSettings.cameraList[0].viewport, objectLibrary);

            return true;
        }

      



        /// <summary>
        /// UpdateHUD runs before base.Update, so the bars and spinner reflect the state from before
        /// this frame's base update. The indicator, rumble and kill-info steps come after it and
        /// see whatever base.Update changed.
        /// </summary>
        public override void Update(ref ObjectLibrary objectLibrary)
        {
           

            UpdateHUD();

            base.Update(ref objectLibrary);

            UpdateIndicators();

            UpdateRumble();

            UpdateKillInfo();
        }

        /// <summary>
        /// Attack feedback drives the two motors with opposite signs for 150 ms; e.g. attackAmount
        /// 0.4 queues -0.4 on the left and +0.4 on the right, and AddRumble only clamps totals that
        /// exceed the maximum.
        /// </summary>
        protected override void UpdateAttackRumble()
        {
            // Only give rumble if controller connected
            if(BravoRaGame.gameControllers[controllerIndex].playerControllerType == Enums_Engine.ControllerType.PC_ONLY)
            {
                return;
            }

            AddRumble(-attackAmount, attackAmount, 150);

        }

        /// <summary>
        /// Each flag is cleared before its flash is shown, so one raise yields one flash; raising
        /// it again while the flash is showing restarts the 500 ms window.
        /// </summary>
        private void UpdateIndicators()
        {
            if(damageIndicator)
            {
                damageIndicator = false;

                ShowDamageIndicator();
            }

            if(mannaIndicator)
            {
                mannaIndicator = false;

                ShowMannaIndicator();
            }

            if (keyIndicator)
            {
                keyIndicator = false;

                ShowKeyIndicator();
            }
        }

        /// <summary>
        /// Called every frame. For keyboard-only or dead players it zeroes the motors and returns.
        /// Otherwise it applies the 300 ms global cutoff, queues a hit pulse, then retires expired
        /// events.
        /// </summary>
        private void UpdateRumble()
        {
            // Only give rumble if controller connected
            if (BravoRaGame.gameControllers[controllerIndex].playerControllerType == Enums_Engine.ControllerType.PC_ONLY)
            {
                return;
            }

            // Don't rumble if not alive
            if(!IsAlive())
            {
                // Repeats every frame while dead; queued events stay in the list and their timers
                // keep running.
                GamePad.SetVibration(BravoRaGame.gameControllers[controllerIndex].playerIndex, 0, 0);
                return;
            }


            // Stop all rumble if time is met
            if(stopAllRumble.ElapsedMilliseconds >= STOP_ALL_RUMBLETIME_MILLI)
            {
                GamePad.SetVibration(BravoRaGame.gameControllers[controllerIndex].playerIndex, 0, 0);
                rumbleEventList.Clear();
            }


            // Rumble events
            if (hitWhere.Contains(Enums_Engine.HitWhere.LEFT))
            {
                AddRumble(.5f, 0, 50);
            }
            else if(hitWhere.Contains(Enums_Engine.HitWhere.RIGHT))
            {
               AddRumble(0, .5f, 50);
            }

            // Check if any rumble events need to stop
            for(int i = 0; i < rumbleEventList.Count; i++)
            {
                if(rumbleEventList[i].HasStopped())
                {
                    leftRumbleAmount -= rumbleEventList[i].leftRumbleAmount;
                    rightRumbleAmount -= rumbleEventList[i].rightRumbleAmount;

                    GamePad.SetVibration(BravoRaGame.gameControllers[controllerIndex].playerIndex, leftRumbleAmount, rightRumbleAmount);

                    rumbleEventList.RemoveAt(i);
                    i--;
                }
            }

            // Clear out Hits of last update
            hitWhere.Clear();
        }

        /// <summary>
        /// Queues one event and adds its amounts to the running totals. Requests are dropped
        /// without effect when the controller is keyboard-only, rumble is disabled, or five events
        /// are already active.
        /// </summary>
        private void AddRumble(float left, float right, int duration)
        {
            // Only give rumble if controller connected
            if (BravoRaGame.gameControllers[controllerIndex].playerControllerType == Enums_Engine.ControllerType.PC_ONLY || !rumbleEnabled)
            {
                return;
            }

            // Cap rumble event list to 5
            if(rumbleEventList.Count >= 5)
            {
                return;
            }

            // The new event is always the last entry, which the clamping below relies on when it
            // trims that event's stored amounts.
            rumbleEventList.Add(new RumbleEvent());

            rumbleEventList[rumbleEventList.Count - 1].Activate(left, right, duration);

            // Totals are clamped to MAX_RUMBLE_VALUE (1.0) after adding. For example, 0.5 + 0.5 +
            // 0.5 on the left gives 1.0, and the third event keeps only the 0 it added, so its
            // expiry takes back no more than that.
            leftRumbleAmount += left;
            rightRumbleAmount += right;

            if (leftRumbleAmount > MAX_RUMBLE_VALUE)
            {
                rumbleEventList[rumbleEventList.Count - 1].leftRumbleAmount -= leftRumbleAmount - MAX_RUMBLE_VALUE;
                leftRumbleAmount = MAX_RUMBLE_VALUE;
            }

            if (rightRumbleAmount > MAX_RUMBLE_VALUE)
            {
                rumbleEventList[rumbleEventList.Count - 1].rightRumbleAmount -= rightRumbleAmount - MAX_RUMBLE_VALUE;
                rightRumbleAmount = MAX_RUMBLE_VALUE;
            }
            
            // The motors receive the clamped totals, and the global cutoff timer then restarts
            // from zero.
            GamePad.SetVibration(BravoRaGame.gameControllers[controllerIndex].playerIndex, leftRumbleAmount, rightRumbleAmount);

            stopAllRumble = Stopwatch.StartNew();
            
        }

        public override void FPVToggle()
        {
            fpvEnabled = !fpvEnabled;
        }

        /// <summary>
        /// Draws only one of the two HUDs per call, chosen by IsAlive; both keep being updated by
        /// Update.
        /// </summary>
        public override void DrawHUD(SpriteBatch spriteBatch)
        {
            if (IsAlive())
                HUD.Draw(spriteBatch);
            else
                deadHUD.Draw(spriteBatch);  
        }

        /// <summary>
        /// Rewrites the death text every frame. A non-empty killInfo wins; otherwise the message is
        /// built from the killer index and the particle that killed, and nothing changes while
        /// killingParticle is null.
        /// </summary>
        public void UpdateKillInfo()
        {
            if(killInfo != "")
            {
                deadHUD.UpdateText(dhudKilledByIndex, killInfo);
                return;
            }

            if (killingParticle == null)
                return;

            if (killedBy == playerIndex)
                deadHUD.UpdateText(dhudKilledByIndex, "Suicidal tendencies...");
            else
            {
                string source;

                // Indices 0 to 3 are named players; any higher index is a bot numbered from 1,
                // e.g. killedBy 5 gives "Bot 2".
                switch(killedBy)
                {
                    case 0:
                        source = "Player 1";
                        break;
                    case 1:
                        source = "Player 2";
                        break;
                    case 2:
                        source = "Player 3";
                        break;
                    case 3:
                        source = "Player 4";
                        break;
                    default:
                        source = "Bot " + (killedBy - 3);
                        break;

                }

                // Particle types other than Earth, Water and Air leave the text as it was last
                // set.
                switch (killingParticle.particleType)
                {
                    case Enums_Engine.ParticleType.Earth:
                        //if mass.energy is greater than .3 it was hot

                        if (killingParticle.mass.energy > .3f)
                        {
                            deadHUD.UpdateText(dhudKilledByIndex, "Molted by " + source);
                        }
                        else
                        {
                            deadHUD.UpdateText(dhudKilledByIndex, "Buried by " + source);
                        }

                        break;

                    // Water uses a band: above 0.3 is hot, below -0.3 is cold, and anything in
                    // between gets the third message.
                    case Enums_Engine.ParticleType.Water:

                        if (killingParticle.mass.energy > .3f)
                        {
                            deadHUD.UpdateText(dhudKilledByIndex, "Boiled by " + source);
                        }
                        else if (killingParticle.mass.energy < -.3f)

                        {
                            deadHUD.UpdateText(dhudKilledByIndex, "Frozen by " + source);
                        }
                        else
                        {
                            deadHUD.UpdateText(dhudKilledByIndex, "Drowned by " + source);

                        }


                        break;

                    case Enums_Engine.ParticleType.Air:
                        deadHUD.UpdateText(dhudKilledByIndex, "Blown away by " + source);

                        break;


                }
                

                

            }
        }

        /// <summary>
        /// Updates HUD based on player's health and such like that
        /// </summary>
        private void UpdateHUD()
        {

          

            // ResizeHUD clears isCompilerOpen itself, so the resize runs once each time the flag
            // is raised rather than on every frame.
            if(Statics_Game.GameSettings.isCompilerOpen)
            {
                ResizeHUD();
                Console.WriteLine(Statics_Game.GameSettings.isCompilerOpen);
            }

            // RevertHUD clears hudStopResize, so it also runs once per request.
            if(Statics_Game.GameSettings.hudStopResize)
            {
                RevertHUD();
            }
            // No attacks with + 75 degree terrain
            if (attackTemperature > 75)
            {
                attackTemperature = 75;
            }

            // No attacks with + 75 mph wind
            if (attackMagnitude > 75)
            {
                attackMagnitude = 75;
            }

            int seconds;
            int minutes;
            string secondsText;

            // Update Game Timer
            seconds = ((int)Statics_Engine.LevelSettings.gameTimer.Elapsed.TotalSeconds) % 60;
            // Whole seconds from the level timer are split into minutes and a zero-padded
            // remainder, e.g. 125.7 s gives 2 and 5, shown as "2:05".
            minutes = (int)Statics_Engine.LevelSettings.gameTimer.Elapsed.TotalSeconds / 60;
            secondsText = seconds.ToString();
            if (seconds < 10) {
                secondsText = "0" + seconds.ToString();
            }
            timing = minutes.ToString() + ":" + secondsText;
            // The dialogue box and its text are shown only while the within-minute seconds exceed
            // 1 and the compiler flag is off; in every other case both are hidden.
            if (seconds > 1 && Statics_Game.GameSettings.isCompilerOpen == false)
            {
                
                HUD.UpdateImageDraw(dialogueBoxIndex, true);
                HUD.UpdateTextVis(dialogueIndex, instructions, true, Color.White);
            }
            else
            {
                HUD.UpdateImageDraw(dialogueBoxIndex, false);
                HUD.UpdateTextVis(dialogueIndex, instructions, false, Color.White);
            }
            HUD.UpdateTextVis(hudGameTimer, timing, true, Color.Red);


            /* Update image dimensions based on physics of player's state*/

            HUD.UpdateImageScale(healthIndex, 1f, health / 100);
            HUD.UpdateImageScale(manaIndex, 1f, manna / 100);

            // Heights scale a 200-unit bar by the fraction remaining and by sizeRatioH: 100 gives
            // 200 * sizeRatioH and 0 gives 0. The plungers lose only 40 units over the full range,
            // e.g. from 200 down to 160 when sizeRatioH is 1.
            HUD.UpdateImageHeight(healthIndex, (int)(health / 100 * 200 * sizeRatioH));
            HUD.UpdateImageHeight(manaIndex, (int)(manna / 100 * 200 * sizeRatioH));
            HUD.UpdateImageHeight(plungerHealth, (int)(200 * sizeRatioH - (1f - health / 100) * 40 * sizeRatioH));
            HUD.UpdateImageHeight(plungerMana, (int)(200 * sizeRatioH - (1f - manna / 100) * 40 * sizeRatioH));

            // The name, experience and coin labels are rewritten every frame from the shared
            // settings.
            sName = Statics_Engine.PlayerSettings.studentName;
            HUD.UpdateTextVis(playerNameIndex, "Name: " + sName, true, Color.AliceBlue);
            HUD.UpdateTextVis(experiencePointsIndex, "Experience: " + Statics_Game.GameSettings.experiencePoints, true, Color.LightGreen);
            HUD.UpdateTextVis(coinsCollectedIndex, "Coins: " + Statics_Game.GameSettings.coinsCollected, true, Color.Yellow);
           
            /* Set the keys display from the total number of keys found*/
            keysCollected = numberOfKeysFound;

            /* Update main spinner based on the attack type selected:  */
            if (lastModeSelected == Enums_Engine.AttackType.NONE)
            {
                // Slot numbers follow the order in which CreateHUD added the images: 0 earth, 1
                // fire, 2 water, 3 air, 4 terrain. NONE therefore shows the air image, and any
                // mode not listed here leaves the spinner on its previous slot.
                HUD.SpinnerSet(mainSpinner, 3);
            }
            if (lastModeSelected == Enums_Engine.AttackType.WATER)
            {
                HUD.SpinnerSet(mainSpinner, 2);
            }
            if (lastModeSelected == Enums_Engine.AttackType.EARTH)
            {
                HUD.SpinnerSet(mainSpinner, 0);
            }
            if (lastModeSelected == Enums_Engine.AttackType.FIRE)
            {
                HUD.SpinnerSet(mainSpinner, 1);
            }
            if (lastModeSelected == Enums_Engine.AttackType.TERRAIN)
            {
                HUD.SpinnerSet(mainSpinner, 4);
            }

            /* Check if the mana Gain Indicator should be drawn based on counter*/
            if (mannaIndicatorTimer.ElapsedMilliseconds >= MANNA_GAIN_INDICATOR_TIME_MILLI)
            {
                // Stopping and resetting returns Elapsed to 0, so this branch stays idle until
                // ShowMannaIndicator restarts the timer; the damage and key checks below work the
                // same way.
                HUD.UpdateImageDraw(hudMannaGainIndicator, false);
                mannaIndicatorTimer.Stop();
                mannaIndicatorTimer.Reset();
            }

            /* Check if the damage indicator should be drawn based on counter*/
            if (damageIndicatorTimer.ElapsedMilliseconds >= DAMAGE_INDICATOR_TIME_MILLI) {
                HUD.UpdateImageDraw(hudDamageIndicator, false);
                damageIndicatorTimer.Stop();
                damageIndicatorTimer.Reset();
            }

            if (keyIndicatorTimer.ElapsedMilliseconds >= KEY_INDICATOR_TIME_MILLI)
            {
                HUD.UpdateImageDraw(hudKeyIndicator, false);
                keyIndicatorTimer.Stop();
                keyIndicatorTimer.Reset();
            }


        }
        /// <summary>
        /// Lays the HUD out again against the captured first-camera viewport. The size ratios are
        /// half the viewport-to-window fraction, and the scales are window over viewport. For
        /// example, a 640×512 viewport in a 1280×1024 window gives sizeRatioH 0.25 and scaleX 2.
        /// The bars are then scaled by 4 and the health bar sits at 1280 - 25 - border.
        /// </summary>
        public void ResizeHUD() {
            /* Calculate the ratios of the viewport dimensions to the game window */
            
            sizeRatioW = originalViewport.Width / GameWindowWidth/ 2;
            sizeRatioH = originalViewport.Height / GameWindowHeight / 2;
            scaleX             = GameWindowWidth / originalViewport.Width;
            scaleY              = GameWindowHeight / originalViewport.Height;
        
            
            HUD.UpdateImagePosition(healthIndex, new Vector2(GameWindowWidth - 100 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width));
            HUD.UpdateImageScale(healthIndex, scaleX * 2, scaleY * 2);

            HUD.UpdateImagePosition(manaIndex, new Vector2(GameWindowWidth - 50 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width));
            HUD.UpdateImageScale(manaIndex, scaleX * 2, scaleY * 2);

            HUD.UpdateImagePosition(hudRightBackground, new Vector2(GameWindowWidth - 120 *  sizeRatioH - borderTexture_side.Width, borderTexture_side.Width - 10));
            HUD.UpdateImageScale(hudRightBackground, scaleX/2, scaleY/2);

            HUD.UpdateImagePosition(hudLeftBackground, new Vector2(20, 10));
            HUD.UpdateImageScale(hudLeftBackground, scaleX* 2, scaleY * 2);

            HUD.UpdateImagePosition(hudTargetIndex, new Vector2(GameWindowWidth/ 2 - ((targetSize * 2) / 2), GameWindowHeight / 2 - ((targetSize * 2) / 2)));
            HUD.UpdateImageScale(hudTargetIndex, scaleX * 2, scaleY * 2);
            Statics_Game.GameSettings.isCompilerOpen = false;
        }
        /// <summary>
        /// Restores the CreateHUD-style layout: the ratios are the plain viewport-to-window
        /// fractions and the scales are relative to 1280×1024, e.g. a 1920×1080 window gives scaleX
        /// 1.5 and scaleY about 1.05. Unlike CreateHUD, the positions here are measured from the
        /// window width rather than the viewport width.
        /// </summary>
        public void RevertHUD() {
            sizeRatioW = originalViewport.Width / GameWindowWidth;
            sizeRatioH = originalViewport.Height / GameWindowHeight;
            scaleX             = GameWindowWidth / 1280;
            scaleY              = GameWindowHeight / 1024;

            HUD.UpdateImagePosition(healthIndex, new Vector2(GameWindowWidth - 100 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width));
            HUD.UpdateImageScale(healthIndex, scaleX, scaleY);

            HUD.UpdateImagePosition(manaIndex, new Vector2(GameWindowWidth - 50 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width));
            HUD.UpdateImageScale(manaIndex, scaleX, scaleY);

            HUD.UpdateImagePosition(hudRightBackground, new Vector2(GameWindowWidth - 120 *  sizeRatioH - borderTexture_side.Width, borderTexture_side.Width - 10));
            HUD.UpdateImageScale(hudRightBackground, scaleX, scaleY);

            HUD.UpdateImagePosition(hudLeftBackground, new Vector2(20, 10));
            HUD.UpdateImageScale(hudLeftBackground, scaleX, scaleY);

            HUD.UpdateImagePosition(hudTargetIndex, new Vector2(GameWindowWidth / 2 - ((targetSize * 2) / 2), GameWindowHeight / 2 - ((targetSize * 2) / 2)));
            HUD.UpdateImageScale(hudTargetIndex, scaleX, scaleY);
            Statics_Game.GameSettings.hudStopResize = false;
        }
        /// <summary>
        /// Must run before Update: it loads the textures, creates both HUDs and records every
        /// handle that UpdateHUD, ResizeHUD, RevertHUD and the Show methods use. Calling it again
        /// builds fresh HUDs and overwrites all the handles.
        /// </summary>
        public void CreateHUD(Viewport viewport, ObjectLibrary objectLibrary)
        {

            /* Loud in each of the textures for the HUD */
            hudMannaGainTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare");
            hudDamageTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare");
            hudKeyTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/whitesquare");
            hudLeftBackgroundTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/black");
            hudRightBackgroundTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/rbgtexture");
            healthBarTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Health");
            manaBarTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/Manna");
            targetTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/target");
            earthHUDTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/earthHud");
            airHUDTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/airHud");
            fireHUDTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/fireHud");
            waterHUDTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/waterHud");
            terrainModHUDTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/terrainmod");


            dialogueBoxTexture = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/dialogueBox");


            // The scales compare the window with a 1280×1024 layout, and the size ratios compare
            // this viewport with the window. With a full-window 1280×1024 viewport all four are 1,
            // so the earth-icon offset is (748, 817).
            scaleX = GameWindowWidth / 1280;
            scaleY = GameWindowHeight / 1024;
            sizeRatioW = viewport.Width / GameWindowWidth;
            sizeRatioH = viewport.Height / GameWindowHeight;

            int earthHUDX = (int)(748 * scaleX);
            int earthHUDY = (int)(817 * scaleY);
            width = viewport.Width;

           

            // Instantiate a new HUD for this player
            HUD = new HeadsUpDisplay(playerIndex);

            deadHUD = new HeadsUpDisplay(playerIndex);
            // The death screen holds one text line at (60, 60), which UpdateKillInfo fills in.
            dhudKilledByIndex = deadHUD.AddTextDisplay("", "", new Vector2(60, 60), Color.Black, true);
            /* Load in the textures the player uses */


            borderTexture_side = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/box_sides_small");
            borderTexture_top = Statics_Engine.SystemSettings.content.Load<Texture2D>("Content/_textures/box_top_small");
            /* Add all of the different images to the HUD: texture, Vector2 position, width and height*/

            hudMannaGainIndicator = HUD.AddImageDisplay(hudMannaGainTexture, "", new Vector2(0, 0), viewport.Width, viewport.Height, 
                                                    new Color((byte)0, (byte)0, (byte)255, (byte)100), false);
            // Like the blue overlay above and the green key overlay below, this red overlay covers
            // the whole viewport with a translucent tint (alpha 100 of 255). All three are added
            // with the final flag false; the Show methods switch drawing on and UpdateHUD switches
            // it off after 500 ms.
            hudDamageIndicator = HUD.AddImageDisplay(hudDamageTexture, "", new Vector2(0, 0), viewport.Width, viewport.Height, 
                                                    new Color((byte)255, (byte)0, (byte)0, (byte)100), false);
            hudKeyIndicator = HUD.AddImageDisplay(hudKeyTexture, "", new Vector2(0, 0), viewport.Width, viewport.Height, new Color((byte)164, (byte)255, (byte)164, (byte)100), false);
            hudLeftBackground = HUD.AddImageDisplay(hudLeftBackgroundTexture, "", new Vector2(25, 10),
                                                    240, 100,
                                                    new Color((byte)255, (byte)255, (byte)255, (byte)50), true);

            // Added undrawn; from the first UpdateHUD on, it is toggled every frame with the clock
            // and the compiler flag.
            dialogueBoxIndex = HUD.AddImageDisplay(dialogueBoxTexture, "", centerLocation, dialogueBoxTexture.Width, dialogueBoxTexture.Height + 20,
                                                   new Color((byte)255, (byte)255, (byte)255, (byte)100), false);

            // The left-column labels stack 20 pixels apart from y = 25, over the left background;
            // UpdateHUD replaces their text every frame.
            playerNameIndex = HUD.AddTextDisplay("", "Name: " + sName, new Vector2(25 + 10, 25), Color.Blue, true);
            experiencePointsIndex = HUD.AddTextDisplay("", "Experience: " + Statics_Game.GameSettings.experiencePoints, new Vector2(25 + 10, 45), Color.LightGreen, true);
            coinsCollectedIndex = HUD.AddTextDisplay("", "Coins: " + Statics_Game.GameSettings.coinsCollected, new Vector2(25 + 10, 65), Color.Yellow, true);
            hudGameTimer = HUD.AddTextDisplay("", "Time: ", new Vector2 (25 + 10, 85), Color.White, true);
            HUD.UpdateTextVis(hudKeysIndex, "", false, Color.White);
            
            // Placed half the window height down and a quarter across, plus half the measured
            // height of the instruction text. It is hidden straight away, and UpdateHUD controls
            // its visibility after that.
            dialogueIndex = HUD.AddTextDisplay("", instructions, new Vector2(GameWindowWidth / 4 + Statics_Stream.Fonts.Arial.MeasureString(instructions).Y / 2, GameWindowHeight / 2), Color.White, true);
            HUD.UpdateTextVis(dialogueIndex, "", false, Color.White);
            // Anchored one right-background texture width in from the right window edge.
            moveInstructionIndex = HUD.AddTextDisplay("", movementInstructions, new Vector2(Statics_Stream.RenderSettings.GAME_WINDOW_WIDTH - hudRightBackgroundTexture.Width + Statics_Stream.Fonts.Arial.MeasureString(instructions).Y / 2, 10), Color.White, true);
            HUD.UpdateTextVis(dialogueIndex, "", false, Color.White);
            /*
                Create HUD element that is an ImageSpinner type
                The ImageSpinner holds all of the different attack modes and only displays
                one at a time.
            */

            healthIndex = HUD.AddImageDisplay(healthBarTexture, "", new Vector2(viewport.Width - 100 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width),
                                                (int)(50 * sizeRatioH), (int)(200 * sizeRatioH), 
                                            Color.White, true);
            // The health bar above and this mana bar are 50 by 200 units scaled by sizeRatioH,
            // placed 100 and 50 units in from the right viewport edge; UpdateHUD later sets their
            // heights from the current values.
            manaIndex = HUD.AddImageDisplay(manaBarTexture, "", new Vector2(viewport.Width - 50 * sizeRatioH - borderTexture_side.Width, borderTexture_side.Width),
                                            (int)(50 * sizeRatioH), (int)(200 * sizeRatioH), 
                                            Color.White, true);

            ImageSpinner_old spinner = new ImageSpinner_old(4);
            ImageDisplay modeIndicator = new ImageDisplay();

            //temp image display, just used to copy display variables for spinner images

            modeIndicator = new ImageDisplay();
            // The five mode icons share one size and one row; slot k sits k times (icon width + 2)
            // further right than slot 0. With every factor at 1 the icons are 60×72, slot 0's left
            // edge is at viewport width - 748 - border and slot 1's at viewport width - 686 -
            // border.
            spinner = new ImageSpinner_old(5);
            modeIndicator.image = earthHUDTexture;
            modeIndicator.width = (int)(60 * scaleX * sizeRatioW);
            modeIndicator.height = (int)(72 * scaleY * sizeRatioW);
            modeIndicator.position = new Vector2(viewport.Width - earthHUDX * sizeRatioW -
                                                borderTexture_side.Width, borderTexture_side.Width +
                                                earthHUDY * sizeRatioH + 75);
            modeIndicator.color = Color.White;
            modeIndicator.visible = true;
            spinner.visible = true;

            spinner.addImage(modeIndicator, 0);

            // A new ImageDisplay is created for each slot before it is filled, so each addImage
            // call receives a separate object.
            modeIndicator            = new ImageDisplay();
            modeIndicator.image      = fireHUDTexture;
            modeIndicator.width      = (int)(60 * scaleX * sizeRatioW);
            modeIndicator.height     = (int)(72 * scaleY * sizeRatioW);
            modeIndicator.position   = new Vector2(viewport.Width - (earthHUDX * sizeRatioW - 
                                            (modeIndicator.width + 2)) - borderTexture_side.Width, 
                                            borderTexture_side.Width + earthHUDY * sizeRatioH + 75);
            modeIndicator.color = Color.White;
            modeIndicator.visible = true;
            spinner.visible = true;

            spinner.addImage(modeIndicator, 1);



            modeIndicator = new ImageDisplay();
            modeIndicator.image = waterHUDTexture;
            modeIndicator.width = (int)(60 * scaleX * sizeRatioW);
            modeIndicator.height = (int)(72 * scaleY * sizeRatioW);
            modeIndicator.position = new Vector2(viewport.Width - (earthHUDX * sizeRatioW -
                                                    (modeIndicator.width + 2) * 2) - borderTexture_side.Width,
                                                    borderTexture_side.Width + earthHUDY * sizeRatioH + 75);
            modeIndicator.color = Color.White;
            modeIndicator.visible = true;
            spinner.visible = true;

            spinner.addImage(modeIndicator, 2);

            modeIndicator = new ImageDisplay();
            modeIndicator.image = airHUDTexture;
            modeIndicator.width = (int)(60 * scaleX * sizeRatioW);
            modeIndicator.height = (int)(72 * scaleY * sizeRatioW);
            modeIndicator.position = new Vector2(viewport.Width - (earthHUDX * sizeRatioW -
                                                    (modeIndicator.width + 2) * 3) - borderTexture_side.Width,
                                                    borderTexture_side.Width + earthHUDY * sizeRatioH + 75);
            modeIndicator.color = Color.White;
            modeIndicator.visible = true;
            spinner.visible = true;

            spinner.addImage(modeIndicator, 3);

            modeIndicator = new ImageDisplay();
            modeIndicator.image = terrainModHUDTexture;
            modeIndicator.width = (int)(60 * scaleX * sizeRatioW);
            modeIndicator.height = (int)(72 * scaleY * sizeRatioW);
            modeIndicator.position = new Vector2(viewport.Width - (earthHUDX * sizeRatioW -
                                                    (modeIndicator.width + 2) * 4) - borderTexture_side.Width,
                                                    borderTexture_side.Width + earthHUDY * sizeRatioH + 75);
            modeIndicator.color = Color.White;
            modeIndicator.visible = true;
            spinner.visible = true;

            spinner.addImage(modeIndicator, 4);

            // The spinner is registered once; UpdateHUD picks the visible slot through the handle
            // returned here.
            mainSpinner = HUD.AddImageSpinner(spinner);
        }

        /// <summary>
        /// Reset followed by Start restarts the count from zero, so a new hit while the flash is
        /// already up keeps it showing until 500 ms after the latest call.
        /// </summary>
        public void ShowDamageIndicator()
        {
            HUD.UpdateImageDraw(hudDamageIndicator, true);

            damageIndicatorTimer.Reset();
            damageIndicatorTimer.Start();
        }

        /// <summary>
        /// The blue mana-gain overlay uses the same restart pattern.
        /// </summary>
        public void ShowMannaIndicator()
        {
            HUD.UpdateImageDraw(hudMannaGainIndicator, true);

            mannaIndicatorTimer.Reset();
            mannaIndicatorTimer.Start();
        }

        /// <summary>
        /// The green key overlay uses the same restart pattern, with its own 500 ms timer.
        /// </summary>
        public void ShowKeyIndicator()
        {
            HUD.UpdateImageDraw(hudKeyIndicator, true);
            
            keyIndicatorTimer.Reset();
            keyIndicatorTimer.Start();
        }

    }
}
