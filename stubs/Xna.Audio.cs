// Stand-in for XNA Framework 3.x audio (Microsoft.Xna.Framework.Audio, XACT). Not the real XNA:
// it makes no sound. Each cue keeps its state (playing, paused, stopped); GetCue returns a new cue of that name.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile) { SettingsFile = settingsFile; }
        public AudioEngine(string settingsFile, TimeSpan lookAheadTime, string rendererId) : this(settingsFile) { }
        public string SettingsFile { get; }
        readonly Dictionary<string, float> globals = new Dictionary<string, float>();
        public void Update() { }
        public AudioCategory GetCategory(string name) => new AudioCategory(name);
        public float GetGlobalVariable(string name) { globals.TryGetValue(name, out float v); return v; }
        public void SetGlobalVariable(string name, float value) { globals[name] = value; }
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }

    public struct AudioCategory
    {
        internal AudioCategory(string name) { Name = name; }
        public string Name { get; }
        public void Pause() { }
        public void Resume() { }
        public void Stop(AudioStopOptions options) { }
        public void SetVolume(float volume) { }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { }
        public WaveBank(AudioEngine audioEngine, string streamingWaveBankFilename, int offset, short packetsize) { }
        public bool IsPrepared => true;
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }

    public class SoundBank : IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename) { }
        public Cue GetCue(string name) => new Cue(name);
        public void PlayCue(string name) { GetCue(name).Play(); }
        public void PlayCue(string name, AudioListener listener, AudioEmitter emitter) { Cue c = GetCue(name); c.Apply3D(listener, emitter); c.Play(); }
        public bool IsInUse => false;
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }

    /// <summary>A cue that keeps its state and makes no sound.</summary>
    public class Cue : IDisposable
    {
        readonly Dictionary<string, float> variables = new Dictionary<string, float>();
        internal Cue(string name) { Name = name; }
        public string Name { get; }
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsStopped { get; private set; }
        public bool IsStopping => false;
        public bool IsPrepared => !IsPlaying && !IsStopped;
        public bool IsPreparing => false;
        public bool IsCreated => true;
        public bool IsDisposed { get; private set; }
        public void Play() { IsPlaying = true; IsPaused = IsStopped = false; }
        public void Pause() { if (IsPlaying) IsPaused = true; }
        public void Resume() { IsPaused = false; }
        public void Stop(AudioStopOptions options) { IsPlaying = IsPaused = false; IsStopped = true; }
        public void Apply3D(AudioListener listener, AudioEmitter emitter) { }
        public float GetVariable(string name) { variables.TryGetValue(name, out float v); return v; }
        public void SetVariable(string name, float value) { variables[name] = value; }
        public void Dispose() { IsDisposed = true; IsPlaying = false; }
    }

    public class AudioListener
    {
        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
        public Vector3 Forward { get; set; } = Vector3.Forward;
        public Vector3 Up { get; set; } = Vector3.Up;
    }

    public class AudioEmitter
    {
        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
        public Vector3 Forward { get; set; } = Vector3.Forward;
        public Vector3 Up { get; set; } = Vector3.Up;
        public float DopplerScale { get; set; } = 1;
    }
}
