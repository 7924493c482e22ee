using FractureHD.HighScores;
using FractureHD.Instructions;
using FractureHD.LEDSkin;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FractureHD.Tests
{
    public class MenuTests
    {
        readonly GameDriver game = GameDriver.Instance;

        int Selected
        {
            get { return game.Get(() => (int)GameDriver.Field(game.Game.flowMenu, "selectedMenuItemOrdinal")); }
        }

        [Fact]
        public void RightMovesToTheNextItemWithItsSkinAndSound()
        {
            game.AtMenu();
            game.Hold(0, GameDriver.Right, true);
            game.Frames(2);
            Assert.Equal(1, Selected);
            Assert.True(game.Get(() => Audio.IsPlaying(game.Game, "ChangeSelection")));
            game.Hold(0, GameDriver.Right, false);
            game.Frames(2);
            Assert.Equal("COOPERATIVE", game.Get(() => SkinManager.Instance.CurrentSkinName));
        }

        [Fact]
        public void LeftOnTheFirstItemWrapsToTheLast()
        {
            game.AtMenu();
            game.Press(0, GameDriver.Left);
            Assert.Equal(6, Selected);
            game.Frames(16);
            game.Press(0, GameDriver.Right);
            Assert.Equal(0, Selected);
        }

        [Fact]
        public void HelpShowsBothPagesThenTheMenu()
        {
            game.Choose(4);
            Assert.IsType<InstructionScreen>(game.Top);
            game.Frames(40);
            game.Press(0, GameDriver.A);
            game.Frames(40);
            Assert.Equal("Page2", GameDriver.Field(game.Top, "CurrentStage").ToString());
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Screens.Count == 0, 60));
            game.AtMenu();
        }

        [Fact]
        public void HighScoresShowTheTablesUntilA()
        {
            game.Choose(5);
            Assert.IsType<HighScoreScreen>(game.Top);
            game.Frames(40);
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Screens.Count == 0, 10));
            game.AtMenu();
        }

        [Fact]
        public void ReturnToArcadeInTheTrialNagsAndBEndsTheProgram()
        {
            game.Choose(6);
            Assert.IsType<NagScreenQuit>(game.Top);
            game.Frames(40);
            game.Press(0, GameDriver.A);
            Assert.True(Guide.IsVisible);
            Assert.False(game.TakeExitRequest());
            game.Press(0, GameDriver.B);
            Assert.True(game.TakeExitRequest());
            game.AtMenu();
        }

        [Fact]
        public void ReturnToArcadeInTheFullVersionEndsTheProgram()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                game.Choose(6);
                Assert.True(game.TakeExitRequest());
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
            game.Do(() => game.Game.flowMenu.ShowMenu());
            game.AtMenu();
        }

        [Fact]
        public void BOnANagScreenGoesBackToTheMenuOnSinglePlayer()
        {
            game.Choose(1);
            Assert.IsType<NagScreen>(game.Top);
            game.Frames(40);
            game.Press(0, GameDriver.B);
            Assert.True(game.RunUntil(() => game.Screens.Count == 0, 10));
            Assert.Equal(0, Selected);
        }
    }
}
