using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace GarveNo
{
    /// <summary>
    /// A sound effect or music track, played through the XACT cue of the same name in Audio.soundBank.
    /// Each channel holds a cue of its own; looping is set in the XACT project, whose cue variables
    /// Volume (0..1) and Pitch (-1..1, 0 is normal) drive the cue's volume and pitch.
    /// </summary>
    public class Sound
    {
        /// <summary>
        /// One listener and one emitter are shared by every cue. setPan moves the emitter just
        /// before each Apply3D.
        /// </summary>
        static AudioListener listener = new AudioListener();
        static AudioEmitter emitter = new AudioEmitter();

        string cueName;
        bool loop;
        bool music;
        int soundInstances;

        public Sound(string filename, bool loop, bool music, int soundInstances)
        {
            // Only the file name is kept: "sfx/jump.wav" looks up cue "jump.wav".
            cueName = Path.GetFileName(filename);
            this.loop = loop;
            this.music = music;
            this.soundInstances = soundInstances;
        }

        public Cue getCue()
        {
            // Each call returns a new Cue, so the caller owns and tracks it.
            return Audio.soundBank.GetCue(cueName);
        }

        /// <summary>
        /// Plays the cue, or plays it again once it has ended: a cue that is still playing goes on.
        /// </summary>
        public void Play(Cue cue, float volume, float pitch, float pan)
        {
            if (cue.IsPlaying)
                return;

            Volume(cue, volume);
            Pitch(cue, pitch);
            setPan(cue, pan);       // a cue is placed before it plays,
            cue.Play();
            setPan(cue, pan);       // and its wave once it plays
        }

        public void Resume(Cue cue)
        {
            cue.Resume();
        }

        public void Pause(Cue cue)
        {
            cue.Pause();
        }

        public void Stop(Cue cue)
        {
            cue.Stop(AudioStopOptions.Immediate);
        }

        public void Pitch(Cue cue, float pitch)
        {
            cue.SetVariable("Pitch", pitch);
        }

        public void Volume(Cue cue, float volume)
        {
            cue.SetVariable("Volume", volume);
        }

        // Pans by placing the emitter on a unit circle in front of the listener: x is the pan.
        internal static void setPan(Cue cue, float pan)
        {
            pan = MathHelper.Clamp(pan, -1f, 1f);
            // Pan 0.6 puts the emitter at (0.6, 0, -0.8), distance 1. The clamp keeps the square
            // root's argument from going negative.
            emitter.Position = new Vector3(pan, 0f, -(float)Math.Sqrt(1f - pan * pan));
            cue.Apply3D(listener, emitter);
        }
    }
}
