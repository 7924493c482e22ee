using System;
using System.Threading;
using FractureHD.Audio;
using FractureHD.Avatars;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FractureHD.Tests
{
    public class SoundAndAvatarTests
    {
        [Fact]
        public void ANewLevelSongFadesTheMenuSongOutAndFollowsTheLevelProgress()
        {
            GameDriver.Instance.AtMenu();
            var audio = new AudioManager();
            audio.Update();
            object songs = GameDriver.Field(audio, "songLibrary");
            object menuSong = GameDriver.Field(songs, "currentSong");
            Cue menuCue = (Cue)GameDriver.Field(menuSong, "cue");
            Assert.Equal("GameTrack2Trim", menuCue.Name);

            audio.RequestMusic(1, 40);
            audio.Update();
            audio.Update();
            Cue levelCue = (Cue)GameDriver.Field(GameDriver.Field(songs, "currentSong"), "cue");
            Assert.Equal("newGuitarBack", levelCue.Name);
            Assert.True(menuCue.GetVariable("Volume") < 100f);
            for (int i = 0; i < 50; i++)
                audio.Update();
            float fading = menuCue.GetVariable("Volume");
            Assert.InRange(fading, 1f, 99f);
            for (int i = 0; i < 70; i++)
            {
                audio.RequestMusic(1, 40);
                audio.Update();
            }
            Assert.True(menuCue.IsStopped);
            Assert.Equal(40f, levelCue.GetVariable("LevelProgress"));

            // The song goes on past the end of its wave.
            Thread.Sleep(1500);
            audio.Update();
            Assert.True(levelCue.IsPlaying);

            // A song asked for again while it fades out stops its fading cue and starts afresh.
            audio.RequestMainMenuMusic();
            audio.Update();
            audio.RequestMusic(1, 40);
            audio.Update();
            Assert.Single(Audio.ActiveCues((AudioEngine)GameDriver.Field(audio, "audioEngine")), cue => cue.Name == "newGuitarBack");
        }

        [Fact]
        public void AnEffectPlaysOnceAFrameAtMost()
        {
            GameDriver.Instance.AtMenu();
            var audio = new AudioManager();
            var cues = (System.Collections.Generic.List<Cue>)typeof(AudioEngine)
                .GetField("ActiveCues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(GameDriver.Field(audio, "audioEngine"));
            audio.PlayPiecesClear();
            audio.PlayPiecesClear();
            Assert.Equal(1, cues.FindAll(cue => cue.Name == "Bell").Count);
            audio.Update();
            audio.PlayPiecesClear();
            Assert.Equal(2, cues.FindAll(cue => cue.Name == "Bell").Count);
        }

        [Fact]
        public void AnAvatarBlendsIntoTheAnimationItIsToldToPlay()
        {
            var avatar = new AvatarBlendedAnimation(AvatarDescription.CreateRandom());
            avatar.Update(TimeSpan.FromSeconds(0.1));
            Matrix before = avatar.BoneTransforms[5];

            var celebrate = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
            avatar.Play(AvatarAnimationPreset.Celebrate);
            avatar.Update(TimeSpan.FromSeconds(0.1));
            celebrate.Update(TimeSpan.FromSeconds(0.1), true);
            Matrix halfway = avatar.BoneTransforms[5];
            Assert.NotEqual(celebrate.BoneTransforms[5], halfway);
            Assert.NotEqual(before, halfway);

            avatar.Update(TimeSpan.FromSeconds(0.2));
            celebrate.Update(TimeSpan.FromSeconds(0.2), true);
            for (int i = 0; i < 16; i++)
                Assert.True(Math.Abs(celebrate.BoneTransforms[5][i] - avatar.BoneTransforms[5][i]) < 1e-4f);
        }
    }
}
