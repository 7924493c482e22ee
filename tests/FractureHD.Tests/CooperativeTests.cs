using System.Collections.Generic;
using FractureHD.GamePlay;
using FractureHD.GamePlay.Modes;
using FractureHD.GamePlay.PlayerSelection;
using FractureHD.HighScores;
using FractureHD.Instructions;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FractureHD.Tests
{
    public class CooperativeTests
    {
        readonly GameDriver game = GameDriver.Instance;

        [Fact]
        public void TwoPadsPlayOneBoardAndTheTeamScoreIsShownAndKept()
        {
            try
            {
                game.ChooseInFullVersion(1, false);
                Assert.IsType<InstructionScreen>(game.Top);
                game.Frames(40);
                game.Press(0, GameDriver.A);
                game.Frames(40);
                game.Press(0, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is CooperativePlayerSelectionScreen, 60));

                game.Frames(5);
                game.Press(1, GameDriver.A);
                game.Press(1, GameDriver.A);
                game.Press(0, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is Cooperative, 6000));
                var board = (GameBoard)GameDriver.Field(game.Top, "gameBoard");
                Assert.Equal(2, game.Get(() => board.userControlledBlockManagers.Count));

                game.DropUntilFull(board, 0, 1);
                Assert.True(game.RunUntil(() => game.Top is HighScoreScreen, 10));
                var score = (CooperativeHighScore)GameDriver.Field(game.Top, "_cooperativeHighScore");
                Assert.Equal(new List<string> { "Guest", "Guest" }, score.GamerTags);
                Assert.Contains(score, new HighScoreManager(game.Game).HighScoreCollection.CooperativeScores);

                game.Frames(40);
                game.Press(0, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is CooperativePlayerSelectionScreen, 10));
                // The A that left the scores may have confirmed the first player again: B undoes
                // that, and B leaves.
                game.Press(0, GameDriver.B);
                game.Press(0, GameDriver.B);
                game.Press(1, GameDriver.B);
                game.AtMenu();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
