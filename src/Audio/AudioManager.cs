/*
 * Owns the XACT audio setup. The constructor loads the engine, one sound bank and five wave banks
 * from fixed content paths, registers a fixed set of named sound-effect players and builds the
 * song library, which immediately requests main-menu music. Callers then request level or menu
 * music and fire effects through the Play methods. Update must be called regularly to advance the
 * engine, the song library and every effect player.
 */
namespace FractureHD.Audio
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework.Audio;

    public class AudioManager
    {
        private readonly AudioEngine audioEngine;
        private readonly SoundBank soundBank;
        private readonly SongLibrary songLibrary;

        private WaveBank waveBank;
        private WaveBank NewGuitarBack;
        private WaveBank HipHop2;
        private WaveBank Acustic1;
        private WaveBank Acustic2;
        

        /// <summary>
        /// Keyed by the name callers use, which is not always the cue name; each player is built
        /// from a cue in the sound bank.
        /// </summary>
        private readonly Dictionary<string, SoundEffectPlayer> soundEffects;

        public AudioManager()
        {
            audioEngine = new AudioEngine(@"Content\Audio\AudioProject.xgs");
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");
            Acustic1 = new WaveBank(audioEngine, @"Content\Audio\Acustic1.xwb");
            Acustic2 = new WaveBank(audioEngine, @"Content\Audio\Acustic2.xwb");
            HipHop2 = new WaveBank(audioEngine, @"Content\Audio\HipHop2.xwb");
            NewGuitarBack = new WaveBank(audioEngine, @"Content\Audio\NewGuitarBack.xwb");

            soundEffects = new Dictionary<string, SoundEffectPlayer>();

            soundEffects.Add("ChangeSelection", new SoundEffectPlayer("ChangeSelection", soundBank));
            soundEffects.Add("Select", new SoundEffectPlayer("Select", soundBank));
            soundEffects.Add("Back", new SoundEffectPlayer("Back", soundBank));
            // Key and cue differ from here on: PiecesLand plays the hiHat cue and PiecesClear
            // plays the Bell cue.
            soundEffects.Add("PiecesLand", new SoundEffectPlayer("hiHat", soundBank));
            soundEffects.Add("PiecesClear", new SoundEffectPlayer("Bell", soundBank));

            songLibrary = new SongLibrary();
            // BuildLibrary is handed the sound bank and runs before the first music request is
            // made.
            songLibrary.BuildLibrary(soundBank);
            songLibrary.RequestMainMenuMusic();
        }

        public void RequestMusic(int level, float levelProgress)
        {
            songLibrary.RequestSong(level, levelProgress);
        }

        public void RequestMainMenuMusic()
        {
            songLibrary.RequestMainMenuMusic();
        }

        public void Update()
        {
            audioEngine.Update();
            songLibrary.Update();
            // Every effect player is reset once per Update, after the engine and the song library
            // have been advanced.
            foreach (SoundEffectPlayer p in soundEffects.Values)
            {
                p.Reset();
            }

        }

        /// <summary>
        /// Unknown names are ignored rather than throwing, so a public Play method whose key was
        /// never registered does nothing.
        /// </summary>
        private void PlaySoundEffect(string name)
        {
            if (soundEffects.ContainsKey(name))
            {
                soundEffects[name].Play();
            }
        }

        public void PlayChangeSelection()
        {
            PlaySoundEffect("ChangeSelection");
        }

        public void PlaySelect()
        {
            PlaySoundEffect("Select");
        }

        public void PlayBack()
        {
            PlaySoundEffect("Back");
        }

        public void PlayPiecesLand()
        {
            PlaySoundEffect("PiecesLand");
        }

        public void PlayPiecesClear()
        {
            PlaySoundEffect("PiecesClear");
        }
    }
}
