/*
 * Wraps one sound-bank cue as a music track with three states: Play starts a fresh cue, FadeToStop
 * lowers the volume until the cue is halted, and Update, called once per frame, eases the Volume
 * and LevelProgress cue variables toward their targets. Volume moves at most 1 per Update and
 * intensity at most 2, so a full fade from 100 to 0 takes 100 Updates.
 */
using Microsoft.Xna.Framework.Audio;

namespace FractureHD.Audio
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;

    internal sealed class Song
    {
        private enum Mode { Stopped, Playing, Stopping };

        private Mode mode;
        private readonly SoundBank soundBank;
        private readonly string cueName;
        private Cue cue;
        private const float maxVolumePerFrame = 1f;
        private const float maxIntensityPerFrame = 2f;
        public float Volume { get; private set; }
        private float volumeTarget = 100;
        /// <summary>
        /// The constructor sets this to 0, so LevelProgress starts at 0 and climbs toward whatever
        /// target is set.
        /// </summary>
        private float Intensity = 100;
        private float TargetIntensity = 100;

        public Song(SoundBank soundBank, string cueName)
        {
            Volume = 100;
            this.soundBank = soundBank;
            this.cueName = cueName;
            Intensity = 0;
        }

        public void Update()
        {
            // Before the first Play the cue is null, so a stopped song must not reach the cue
            // calls below.
            if (mode==Mode.Stopped)
                return;

            UpdateVolume();
            UpdateIntensity();
            
            if (mode==Mode.Stopping)
            {
                // The target is set after UpdateVolume has already run, so the fade begins on the
                // following Update. Stop fires only when Volume lands exactly on 0, and the
                // clamped steps make sure it does.
                FadeVolumeTo(0);

                if (Volume == 0)
                    Stop();
            }
        }

        public void SetTargetIntensity(float levelProgress)
        {
            TargetIntensity = levelProgress;
        }

        private void UpdateIntensity()
        {
            if (Intensity == TargetIntensity)
                return;

            // Clamping the step to the remaining distance makes the value land on the target
            // instead of overshooting. For example, intensity 97 heading for 100 moves by 2, then
            // by 1.
            float change = Math.Abs(TargetIntensity - Intensity);
            if (change > maxIntensityPerFrame)
                change = maxIntensityPerFrame;

            if(TargetIntensity<Intensity)
                Intensity -= change;
            else if (TargetIntensity>Intensity)
                Intensity += change;

            SetIntensity();
        }

        private void SetIntensity()
        {
            cue.SetVariable("LevelProgress", Intensity);
        }

        public void FadeToStop()
        {
            mode = Mode.Stopping;
        }

        private void Stop()
        {
            mode = Mode.Stopped;
            cue.Stop(AudioStopOptions.Immediate);
            // Volume itself stays at 0, so a later Play fades back in from silence rather than
            // starting at full level.
            SetVolume(100);
        }

        public void Play()
        {
            if (mode == Mode.Playing)
                return;

            // Play returns early only when already Playing. Calling it while Stopping cancels the
            // fade, stops the fading cue and gets a fresh one.
            if (mode == Mode.Stopping)
                cue.Stop(AudioStopOptions.Immediate);
            FadeVolumeTo(100);
            cue = soundBank.GetCue(cueName);
            cue.Play();
            mode = Mode.Playing;
        }

        private void FadeVolumeTo(float volume)
        {
            volumeTarget = volume;
        }

        private void SetVolume()
        {
            SetVolume(Volume);
        }

        private void SetVolume(float volume)
        {
            if (volume > 100)
                volume = 100;

            if (volume < 0)
                volume = 0;

            cue.SetVariable("Volume", volume);
        }

        private void UpdateVolume()
        {
            if (Volume == volumeTarget)
                return;

            float change = Math.Abs(volumeTarget - Volume);
            if (change > maxVolumePerFrame)
                change = maxVolumePerFrame;
            
            if (volumeTarget < Volume)
                Volume -= change;
            else if (volumeTarget > Volume)
                Volume += change;
  
            SetVolume();
        }
    }
}
