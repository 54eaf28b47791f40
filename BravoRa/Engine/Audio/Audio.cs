/*
 * Loads XACT audio data and plays the level song and sound effects through static state that all
 * callers share. Initialize must run first. It builds the engine, the sound bank and two wave
 * banks from fixed content paths, and it creates the list that holds the song cue. LoadXML or
 * PlayLevelSong then replaces the song. Update, called each frame, pauses or resumes the song to
 * follow the music setting and advances the engine. The 3D helpers position a cue's emitter and
 * listener, and the 2D helpers fire named cues only while sound effects are on.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using BravoRa.Engine.Physics;
using BravoRa.Engine.GameObjects;
using System.Diagnostics;
using BravoRa.Engine.Globals;
using System.Xml;

namespace BravoRa.Engine.Audio
{
    public static class Audio
    {
        private static AudioEngine audioEngine;
        private static WaveBank music;
        private static WaveBank effects;
        /// <summary>
        /// This field is public so other code can fetch cues by name. It is replaced on every
        /// Initialize, so a reference kept across a reinitialise points at a disposed bank.
        /// </summary>
        public static SoundBank soundBank;
        /// <summary>
        /// Records whether the song was last left running or paused, so Update acts only when the
        /// music setting disagrees with it.
        /// </summary>
        private static bool musicPlaying = true;
        public static float SOUND_CUTOFF_DISTANCE = 1500;
        /// <summary>
        /// Holds the node last given to LoadXML. Initialize empties it with RemoveAll, which strips
        /// its attributes and children inside the caller's XML document.
        /// </summary>
        private static XmlNode backgroundAudioNode;
        /// <summary>
        /// Holds the current level song. PlayLevelSong clears the list before adding, so it never
        /// holds more than one cue.
        /// </summary>
        private static List<Cue> cues;

        /// <summary>
        /// Initializes the XACT-related stuff. No more IXACT nonsense!
        /// </summary>
        public static void Initialize()
        {
            // A reinitialise stops the songs of the previous engine and releases it with its banks.
            if (audioEngine != null)
            {
                for (int i = 0; i < cues.Count; i++)
                {
                    cues[i].Stop(AudioStopOptions.Immediate);
                }
                soundBank.Dispose();
                music.Dispose();
                effects.Dispose();
                audioEngine.Dispose();
            }
            // The paths are relative to the working directory, and a missing file makes the
            // constructor throw.
            audioEngine = new AudioEngine("Content/_audio/Elemental.xgs");
            soundBank = new SoundBank(audioEngine, "Content/_audio/Sound Bank.xsb");
            music = new WaveBank(audioEngine, "Content/_audio/Music.xwb");
            effects = new WaveBank(audioEngine, "Content/_audio/Effects.xwb");

            if (backgroundAudioNode != null)
            {
                backgroundAudioNode.RemoveAll();
            }
            cues = new List<Cue>();
        }

        /// <summary>
        /// Loads the XML for Music
        /// </summary>
        public static void LoadXML(XmlNode musicNode)
        {
            backgroundAudioNode = musicNode;
            // Only a node named Music starts a song, but any node is still stored for the next
            // Initialize to empty.
            if (backgroundAudioNode.Name == "Music")
            {
                // Any exception is only logged. A missing background attribute fails before
                // PlayLevelSong runs, so the current song keeps playing.
                try
                {
                    PlayLevelSong(backgroundAudioNode.Attributes["background"].Value);
                }
                catch
                {
                    Debug.WriteLine("Error reading music filename");
                }
            }
        }

        /// <summary>
        /// Plays the level song.
        /// </summary>
        /// <param name="songName">Name of the song.</param>
        public static void PlayLevelSong(string songName)
        {
            for (int i = 0; i < cues.Count; i++)
            {
                cues[i].Stop(AudioStopOptions.Immediate);
            }
            cues.Clear();
            Cue music = soundBank.GetCue(songName);
            // The flag is set even when music is off and the cue is not started, so the next
            // Update with music off takes its pause branch and clears it.
            musicPlaying = true;
            cues.Add(music);
            if (Statics_Engine.SystemSettings.music)
            {
                music.Play();
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public static void Update()
        {
            // Both loops set the flag inside their bodies. With no cue in the list the flag stays
            // unchanged, and the same branch is tried again on every call.
            if (Statics_Engine.SystemSettings.music && !musicPlaying)
            {
                for (int i = 0; i < cues.Count; i++)
                {
                    // A song kept while music was off has never played, so it is started.
                    if (cues[i].IsPlaying)
                        cues[i].Resume();
                    else
                        cues[i].Play();
                    musicPlaying = true;
                }
            }
            else if (!Statics_Engine.SystemSettings.music && musicPlaying)
            {
                for (int i = 0; i < cues.Count; i++)
                {
                    cues[i].Pause();
                    musicPlaying = false;
                }
            }
            // The engine must be updated regularly for XACT to process cue state. The null check
            // lets Update skip this step before Initialize.
            if (audioEngine != null)
            {
                audioEngine.Update();
            }
        }

        /// <summary>
        /// Plays a sound
        /// </summary>
        /// <param name="pSound">The actual Cue - must store the cue as a Cue3D class instance</param>
        /// <param name="emitter">The mass emitting the sound</param>
        /// <param name="listener">The mass hearing the sound</param>
        /// <param name="timestep">The elapsed time</param>
        public static void Play3D_LoopTrack_TimedKill(Cue3D pSound, Mass emitter, Mass listener, float timestep)
        {
            // A sound beyond the cutoff is neither moved nor restarted, so a looping sound stops
            // repeating once its cue ends out of range.
            if (Vector3.Distance(emitter.currentPosition, listener.currentPosition) > SOUND_CUTOFF_DISTANCE)
                return;

            // A timestep under 1000 leaves positions unscaled, and a larger one is taken in
            // thousandths. For example, 16 gives a factor of 1, while 2500 gives 2.5, which places
            // an emitter at (100, 0, 40) at (250, 0, 100).
            if (timestep < 1000)
            {
                timestep = 1;
            }
            else 
            {
                timestep /= 1000;
            }
            pSound.emitter.Position = emitter.currentPosition * timestep;
            pSound.emitter.Velocity = emitter.velocity;
            pSound.listener.Position = listener.currentPosition * timestep;
            pSound.listener.Velocity = listener.velocity;

            pSound.cue.Apply3D(pSound.listener, pSound.emitter);
            // A finished cue is replaced by a fresh cue of the same name from the sound bank and
            // played, so the sound loops for as long as this method keeps being called.
            if (!pSound.cue.IsPlaying)
            {
                pSound.cue = soundBank.GetCue(pSound.name);
                pSound.cue.Apply3D(pSound.listener, pSound.emitter);
                pSound.cue.Play();
            }
        }

        /// <summary>
        /// Plays the cue already stored in pSound, without PlayCue2D's sound-effects check, and
        /// restarts the sound's timer from zero.
        /// </summary>
        public static void Play3D_LoopTrack(Cue3D pSound, Vector3 emitterPosition, Vector3 listenerPosition)
        {
            if (Vector3.Distance(emitterPosition, listenerPosition) > SOUND_CUTOFF_DISTANCE)
                return;

            pSound.emitter.Position = emitterPosition;
            pSound.listener.Position = listenerPosition;
            pSound.cue.Apply3D(pSound.listener, pSound.emitter);
            pSound.cue.Play();
            pSound.terrainModSoundTimer.Reset();
            pSound.terrainModSoundTimer.Start();
        }

        public static void Play3D_OneTimeTrack(Cue3D pSound, Vector3 emitterPosition, Vector3 listenerPosition)
        {
            if (Vector3.Distance(emitterPosition, listenerPosition) > SOUND_CUTOFF_DISTANCE)
                return;

            // Every call takes a new cue from the sound bank, so overlapping calls play separate
            // instances.
            pSound.cue = soundBank.GetCue(pSound.name);
            pSound.emitter.Position = emitterPosition;
            pSound.listener.Position = listenerPosition;
            pSound.cue.Apply3D(pSound.listener, pSound.emitter);
            pSound.cue.Play();
        }

        public static void PlayCue2D(string cueName)
        {
            if (Statics_Engine.SystemSettings.soundFX)
            {
                soundBank.PlayCue(cueName);
            }
        }

        public static void KeyFound()
        {
            PlayCue2D("KeyFound");
        }

        /// <summary>
        /// Every menu helper from here down plays the same cue name.
        /// </summary>
        public static void MenuStart()
        {
            PlayCue2D("Tin");
        }

        public static void MenuBack()
        {
            PlayCue2D("Tin");
        }

        public static void MenuUp()
        {
            PlayCue2D("Tin");
        }

        public static void MenuDown()
        {
            PlayCue2D("Tin");
        }

        public static void MenuLeft()
        {
            PlayCue2D("Tin");
        }

        public static void MenuRight()
        {
            PlayCue2D("Tin");
        }

        public static void MenuPlayerShuffleRight()
        {
            PlayCue2D("Tin");
        }

        public static void MenuPlayerShuffleLeft()
        {
            PlayCue2D("Tin");
        }

        public static void MenuDPad()
        {
            PlayCue2D("Tin");
        }
    }
}
