/*
 * Bundles a sound cue with an audio emitter and listener for 3D positioning, plus a stopwatch
 * started at construction so callers can measure time elapsed since the object was created.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace BravoRa.Engine.Audio {
    public class Cue3D {
        public string name;
        public Stopwatch terrainModSoundTimer;
        public Cue cue;
        public AudioEmitter emitter;
        public AudioListener listener;

        // For callers that assign the cue themselves (ParticleSounds, PlayerSounds)
        public Cue3D() {
            terrainModSoundTimer = new Stopwatch();
            terrainModSoundTimer.Start();
            listener = new AudioListener();
            emitter = new AudioEmitter();
        }

        public Cue3D(string cueName) {
            name = cueName;
            // The cue is looked up by name in the shared Audio.soundBank; the parameterless
            // constructor leaves both name and cue null.
            cue = Audio.soundBank.GetCue(name);
            terrainModSoundTimer = new Stopwatch();
            terrainModSoundTimer.Start();
            listener = new AudioListener();
            emitter = new AudioEmitter();
        }
    }
}
