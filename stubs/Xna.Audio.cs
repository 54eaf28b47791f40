// Stand-in for XNA Framework 3.x audio (Microsoft.Xna.Framework.Audio, XACT). Not the real XNA:
// it makes no sound. Each cue keeps its state (playing, paused); GetCue returns a new cue.

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioEngine : System.IDisposable
    {
        public AudioEngine(string settingsFile) { }
        public void Update() { }
        public void Dispose() { }
    }

    public class WaveBank : System.IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { }
        public void Dispose() { }
    }

    public class SoundBank : System.IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename) { }
        public void Dispose() { }
        public Cue GetCue(string name) => new Cue();
        public void PlayCue(string name) { GetCue(name).Play(); }
    }

    /// <summary>A cue that keeps its state and makes no sound.</summary>
    public class Cue
    {
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public void Play() { IsPlaying = true; IsPaused = false; }
        public void Pause() { if (IsPlaying) IsPaused = true; }
        public void Resume() { IsPaused = false; }
        public void Stop(AudioStopOptions options) { IsPlaying = IsPaused = false; }
        public void Apply3D(AudioListener listener, AudioEmitter emitter) { }
    }

    public class AudioListener
    {
        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
    }

    public class AudioEmitter
    {
        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
    }
}
