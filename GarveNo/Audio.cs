/*
 * Wraps the XNA audio engine, wave bank and sound bank behind Blitz-style static calls. Init
 * builds all three, and update pumps the engine each frame only after Init has created it. Load
 * creates Sound objects and tallies their playback instances against a fixed ceiling. A Channel
 * pairs one Sound with a cue and remembers its volume, pitch, pan and pause state. CueSound deals
 * channels out of a small ring buffer, and the SetChannel methods forward values to a channel's
 * properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace GarveNo
{
    /// <summary>
    /// Loosely based off a BlitzMax port of medialayer
    /// </summary>
    public class Audio
    {
        const int maxSounds = 10;

        /// <summary>
        /// Raised by every Channel.Play, so it counts play calls, not live sounds.
        /// </summary>
        public static int soundsCreated = 0;
        /// <summary>
        /// Stays true until CueSound has filled every slot once; after that it reuses channels
        /// instead of creating them.
        /// </summary>
        static bool freeChannels = true;
        static Channel[] channelBuffer = new Channel[maxSounds];
        static int bufferIndex = 0;

        static bool musicLoaded = false;
        /// <summary>
        /// Ceiling on the running total of instances requested across all Load calls.
        /// </summary>
        private const int kiMaxSoundInstances = 290;
        static int soundInstanceCount = 0;
        static int miDefaultSoundInstance = 8;

        public static AudioEngine audioEngine = null;
        public static WaveBank waveBank = null;
        public static SoundBank soundBank = null;
        static List<Sound> soundLibrary = new List<Sound>();

        public static void Init(string audioEngineName, string waveBankName, string soundBankName)
        {
            // The engine is created first because both banks are constructed against it; each path
            // is taken relative to the Content folder.
            audioEngine = new AudioEngine("Content//" + audioEngineName);
            waveBank = new WaveBank(audioEngine, "Content//" + waveBankName);
            soundBank = new SoundBank(audioEngine, "Content//" + soundBankName);
        }

        internal static void update()
        {
            if (audioEngine != null)
                audioEngine.Update();
        }

        public static int DefaultInstanceCount
        {
            set
            {
                miDefaultSoundInstance = value;
            }
        }

        public static Sound Load(string filename)
        {
            return Load(filename, false, false, miDefaultSoundInstance);
        }

        public static Sound Load(string filename, bool loop)
        {
            return Load(filename, loop, false, miDefaultSoundInstance);
        }

        //overload of load for music support
        public static Sound Load(string filename, bool loop, bool music)
        {
            return Load(filename, loop, music, miDefaultSoundInstance);
        }

        //loads a sound effect or music track and counts its sound instances
        public static Sound Load(string filename, bool loop, bool music, int soundInstances)
        {
            // The asset name is the current content subfolder plus the filename without its
            // extension, e.g. "boom.wav" under subfolder "sfx" becomes "sfx\boom".
            Sound returnSound = new Sound(BraroVia.contentPathAdd() + BraroVia.removeFileExtension(filename), loop, music, soundInstances);

            // Music adds one instance, and only for the first music track; effects add their full
            // count, so at the default of 8 each effect uses 8 of the 290.
            if (music)
            {
                if (!musicLoaded)
                {
                    musicLoaded = true;
                    soundInstanceCount++;
                }
            }
            else
            {
                soundInstanceCount += soundInstances;
            }

            if (soundInstanceCount > kiMaxSoundInstances)
            {
                throw new Exception("Max possible sound instances is over the limit (" + soundInstanceCount + "/" + kiMaxSoundInstances + "). You must reduce the amount of sound effect instances allowed when loading.");
            }

            soundLibrary.Add(returnSound);
            return returnSound;
        }

        public class Channel
        {
            Sound sound;
            Cue cue;
            bool playing;
            float pitch = 0f;
            float pan;
            bool paused;
            float volume = 1f;
            float depth = 1.0f;

            public Channel(Sound sound)
            {
                this.sound = sound;
                this.cue = sound.getCue();
            }

            /// <summary>
            /// Takes a fresh cue and resets pitch, pan, volume and depth so nothing carries over
            /// from the previous sound; the paused and playing flags are left unchanged.
            /// </summary>
            public void SetSound(Sound sound)
            {
                this.sound = sound;
                this.cue = sound.getCue();
                pitch = 0f;
                pan = 0f;
                volume = 1f;
                depth = 1.0f;
            }
            
            public void Play()
            {
                sound.Play(cue, volume, pitch, pan);
                soundsCreated++;
                playing = true;
            }

            /// <summary>
            /// A channel that is not paused is started again from the beginning through Play; only
            /// a paused one continues where it stopped.
            /// </summary>
            public void Resume()
            {
                if (!paused)
                {
                    //If the sound wasn't paused then it is not in memory. Create a new one.
                    this.Play();
                }
                else
                {
                    sound.Resume(cue);
                }
                paused = false;
            }

            public void Pause()
            {
                sound.Pause(cue);
                paused = true;
            }

            public void Stop()
            {
                sound.Stop(cue);
                paused = false;
                playing = false;
            }

            public bool Playing
            { get { return playing; } }

            public bool Paused
            { get { return paused; } }

            public float Pitch
            {
                get { return pitch; }
                set
                {
                    pitch = value;
                        sound.Pitch(cue, pitch);
                }
            }

            public float Pan
            {
                get { return pan; }
                set { pan = value; Sound.setPan(cue, pan); }
            }

            public float Volume
            {
                get { return volume; }
                set
                {
                    volume = value;
                    sound.Volume(cue, volume);
                }
            }

            public float Depth
            {
                get { return depth; }
                // Depth is only stored; no sound call receives it.
                set { depth = value;}
            }
        }

        /// <summary>
        /// Always builds a new channel, unlike CueSound, which reuses ring-buffer slots.
        /// </summary>
        public static Channel Play(Sound pSound)
        {
            Channel channel = new Channel(pSound);
            channel.Play();

            return channel;
        }

        public static Channel Play(Sound pSound, Channel channel)
        {
            channel.SetSound(pSound);
            channel.Play();

            return channel;
        }

        public static void Stop(Sound pSound)
        {
        }

        /// <summary>
        /// Slots are dealt in turn: the first 10 calls create new channels, then slots 0, 1, ...
        /// are reused through SetSound, so the eleventh call returns the first channel again even
        /// if it is still playing.
        /// </summary>
        public static Channel CueSound(Sound sound)
        {
            Channel newChannel;

            if (freeChannels)
            {
                newChannel = new Channel(sound);
                channelBuffer[bufferIndex++] = newChannel;
            }
            else
            {
                newChannel = channelBuffer[bufferIndex++];
                newChannel.SetSound(sound); // Safe to use stored copy of soundeffectinstance.
            }

            if (bufferIndex == maxSounds)
            {
                bufferIndex = 0;
                freeChannels = false;
            }

            return newChannel;
        }

        public static void StopChannel(Channel channel)
        {
            channel.Stop();
            channel = null;
        }

        public static void PauseChannel(Channel channel)
        {
            channel.Pause();
        }

        public static void Free(Sound sound)
        {
        }

        public static bool ChannelPlaying(Channel channel)
        {
            return channel.Playing;
        }

        /// <summary>
        /// Maps a rate to a pitch in -1..1: rates 0.5 to 1 give -1 to 0, rates 1 to 2 give 0 to 1,
        /// and values outside that range are clamped. E.g. 0.75 gives -1 + 0.25 * 2 = -0.5, 1.5
        /// gives 0.5, and 3 clamps to 2, giving 1.
        /// </summary>
        public static void SetChannelRate(Channel channel, float rate)
        {
            if (rate < 1.0f)
            {
                if (rate < 0.5)
                    rate = 0.5f;
                channel.Pitch = -1 + ((rate - 0.5f) * 2);
            }
            else
            {
                if (rate > 2.0f)
                    rate = 2.0f;
                channel.Pitch = rate - 1.0f;
            }
        }

        public static void SetChannelPan(Channel channel, float pan)
        {
            channel.Pan = pan;
        }

        public static void SetChannelVolume(Channel channel, float volume)
        {
            channel.Volume = volume;
        }

        public static void SetChannelDepth(Audio.Channel channel, float depth)
        {
            channel.Depth = depth;
        }

        public static void ChannelResume(Channel channel)
        {
            channel.Resume();
        }
    }
}
