/*
 * Plays its named cue at most once until Reset is called, so repeated Play calls from a per-frame
 * loop produce one sound per reset.
 */
namespace FractureHD.Audio
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Xna.Framework.Audio;

    internal sealed class SoundEffectPlayer
    {
        private readonly string CueName;
        private readonly SoundBank soundBank;
        private bool alreadyPlayed;

        internal SoundEffectPlayer(string cueName, SoundBank soundBank)
        {
            CueName = cueName;
            this.soundBank = soundBank;
        }

        public void Play()
        {
            if (alreadyPlayed)
                return;
            else
            {
                // PlayCue starts the cue without keeping a handle, so the sound cannot be stopped
                // from here.
                soundBank.PlayCue(CueName);
                alreadyPlayed = true;
            }
        }

        public void Reset()
        {
            alreadyPlayed = false;
        }
    }
}
