/*
 * Fetches one 3D cue for each elemental burst (earth, water and air) by name from the shared Audio
 * sound bank at construction, so Audio.soundBank must be set before an instance is made.
 */
using Microsoft.Xna.Framework.Audio;

namespace BravoRa.Engine.Audio
{
    public class ParticleSounds
    {
        public Cue3D earthAttack = new Cue3D();
        public Cue3D waterAttack = new Cue3D();
        public Cue3D airAttack = new Cue3D();

        public ParticleSounds()
        {
            earthAttack.cue = Audio.soundBank.GetCue("EarthBurst");
            waterAttack.cue= Audio.soundBank.GetCue("WaterBurst");
            airAttack.cue = Audio.soundBank.GetCue("AirBurst");
        }
    }
}
