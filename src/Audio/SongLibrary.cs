/*
 * Maps song names to Song objects and tracks the one now playing. A request by name or by level
 * fades the current song out and starts the new one, while Update ticks every stored song each
 * frame. Level numbers are folded into the range of level songs and turned into "level_N" keys, so
 * BuildLibrary or AddSong must have registered a name before a request for it does anything.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace FractureHD.Audio
{
    sealed class SongLibrary
    {
        private readonly Dictionary<string, Song> songs = new Dictionary<string, Song>();
        
        private const string mainMenuSongName = "mainMenu";
        private Song currentSong;
        

        public void Update()
        {
            foreach (Song song in songs.Values)
            {
                if (song != null)
                {
                    song.Update();                    
                }
            }
        }

        public void RequestMainMenuMusic()
        {
            RequestSong(mainMenuSongName);
        }

        private int highestLevel = 4;
        /// <summary>
        /// Subtracts highestLevel until the value is at most 4, so level 6 gives 2 and level 9
        /// gives 1. Values of 0 or below pass through unchanged and match no registered song.
        /// </summary>
        private int NormalizeLevelToSongs(int level)
        {
            while (level > highestLevel)
            {
                level -= highestLevel;
            }
            return level;
        }

        /// <summary>
        /// The intensity goes to whatever song is current after the request, which is still the
        /// previous song if the level had no registered name.
        /// </summary>
        public void RequestSong(int level, float levelProgress)
        {
            RequestSong(LevelIntToSongName(NormalizeLevelToSongs(level)));
            
            if (currentSong != null)
            {
                currentSong.SetTargetIntensity(levelProgress);
            }
        }

        public void RequestSong(string name)
        {

            // Unknown names are ignored and the current song keeps playing.
            if (songs.ContainsKey(name) == false)
                return;

            Song requestedTrack = songs[name];

            // Prevent reset if request is the same as the current song;
            if (currentSong == requestedTrack)
                return;

            if (currentSong != null)
            {
                currentSong.FadeToStop();
            }            

            if (currentSong != requestedTrack)
            {
                currentSong = requestedTrack;
                currentSong.Play();
            }
            
        }

        public void AddSong(int level, SoundBank sb, string cueName)
        {
            AddSong(LevelIntToSongName(level), sb, cueName);
        }

        /// <summary>
        /// A name that is already present keeps its first song, and later adds for it are ignored.
        /// </summary>
        public void AddSong(string name, SoundBank sb, string cueName)
        {
            if(songs.ContainsKey(name) == false)
                songs.Add(name, new Song(sb, cueName));
        }

        private static string LevelIntToSongName(int level)
        {
            return "level_" + level;
        }

        /// <summary>
        /// Uses Dictionary.Add, which throws on an existing key, so this must run once and before
        /// any AddSong that uses these names.
        /// </summary>
        public void BuildLibrary(SoundBank soundBank)
        {          
            songs.Add(mainMenuSongName, new Song(soundBank, "GameTrack2Trim"));           
            songs.Add(LevelIntToSongName(1), new Song(soundBank, "newGuitarBack"));
            songs.Add(LevelIntToSongName(2), new Song(soundBank, "HipHop2"));
            songs.Add(LevelIntToSongName(3), new Song(soundBank, "Acustic1"));
            songs.Add(LevelIntToSongName(4), new Song(soundBank, "Acustic2"));            
        }
    }
}
