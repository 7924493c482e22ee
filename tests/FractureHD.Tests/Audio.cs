/*
 * Reads the XACT engine out of the game's audio manager and its non-public ActiveCues list through
 * reflection, so a test can ask whether a cue of a given name is playing.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;

namespace FractureHD.Tests
{
    /// <summary> Test helper: reads which XACT cues the game's AudioManager is playing. </summary>
    public static class Audio
    {
        public static AudioEngine Engine(GameSystem game)
        {
            return (AudioEngine)GameDriver.Field(game.AudioManagerInstance, "audioEngine");
        }

        public static List<Cue> ActiveCues(AudioEngine engine)
        {
            return (List<Cue>)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
        }

        public static bool IsPlaying(GameSystem game, string cueName)
        {
            return ActiveCues(Engine(game)).Exists(cue => cue.Name == cueName);
        }
    }
}
