/*
 * Holds the player's cues, each fetched by name from the shared Audio sound bank when the object
 * is built, so Audio.soundBank must be set first. It also holds two stopwatches that start running
 * in the constructor.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework.Audio;

namespace BravoRa.Engine.Audio
{
    public class PlayerSounds
    {
        public Cue3D jump = new Cue3D();
        public Cue3D smackDownHit = new Cue3D();
        public Cue3D walking = new Cue3D();
        public Cue3D terrainMod = new Cue3D();
        public Cue3D fireAttack = new Cue3D();

        /// <summary>
        /// Both timers start in the constructor, so their elapsed time counts from creation until
        /// something restarts them.
        /// </summary>
        public Stopwatch walkingSoundTimer = new Stopwatch();
        public Stopwatch terrainModSoundTimer = new Stopwatch();
  
        
        public PlayerSounds()
        {
            jump.cue = Audio.soundBank.GetCue("Jump");
            smackDownHit.cue = Audio.soundBank.GetCue("Hit");
            walking.cue = Audio.soundBank.GetCue("Walking");
            terrainMod.cue = Audio.soundBank.GetCue("TerrainMod");
            fireAttack.cue = Audio.soundBank.GetCue("FireBurst");

            walkingSoundTimer.Start();
            terrainModSoundTimer.Start();
        }
    }
}
