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

        public static bool IsPlaying(GameSystem game, string cueName)
        {
            var cues = (List<Cue>)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Engine(game));
            return cues.Exists(cue => cue.Name == cueName);
        }
    }
}
