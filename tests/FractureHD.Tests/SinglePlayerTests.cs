using System.IO;
using FractureHD.GamePlay;
using FractureHD.GamePlay.Modes;
using FractureHD.GamePlay.PlayerSelection;
using FractureHD.HighScores;
using Xunit;

namespace FractureHD.Tests
{
    public class SinglePlayerTests
    {
        readonly GameDriver game = GameDriver.Instance;

        SinglePlayer StartSinglePlayer()
        {
            game.Choose(0);
            Assert.IsType<SinglePlayerSelectionScreen>(game.Top);
            game.Frames(5);
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Top is SinglePlayer, 10));
            return (SinglePlayer)game.Top;
        }

        static UserControlManagerBase Player(GameBoard board)
        {
            return board.userControlledBlockManagers[0];
        }

        [Fact]
        public void APlayedGameEndsOnTheSelectionScreenWithItsScoreSaved()
        {
            string saved = Path.Combine(GameDriver.SaveFolder, "FractureHD", "highScores.file");
            HighScoreCollection scores = game.Get(() => new HighScoreManager(game.Game).HighScoreCollection);
            game.Do(() =>
            {
                for (int i = 0; i < 100; i++)
                    scores.SinglePlayerScores.Add(new SinglePlayerHighScore { GamerTag = "Guest" });
            });
            SinglePlayer singlePlayer = StartSinglePlayer();
            var board = (GameBoard)GameDriver.Field(singlePlayer, "gameBoard");

            // The piece falls, moves right and turns.
            int x = game.Get(() => ((Entities.Hexagon)GameDriver.Field(Player(board), "hex1")).XOrdinal);
            game.Hold(0, GameDriver.Right, true);
            game.Frames(1);
            Assert.True(game.Get(() => Player(board).AppliedRight));
            game.Hold(0, GameDriver.Right, false);
            game.Frames(1);
            Assert.Equal(x + 1, game.Get(() => ((Entities.Hexagon)GameDriver.Field(Player(board), "hex1")).XOrdinal));
            game.Hold(0, GameDriver.B, true);
            game.Frames(1);
            Assert.True(game.Get(() => Player(board).AppliedRotateClockwise));
            game.Hold(0, GameDriver.B, false);

            // Dropping every piece at once fills the board.
            game.DropUntilFull(board, 0);
            Assert.True(game.RunUntil(() => game.Top is SinglePlayerSelectionScreen, 10));
            Assert.NotNull(GameDriver.Field(game.Top, "HighScoreDisplayModule"));
            // The new score joins the table, which keeps the best 100.
            Assert.Equal(100, game.Get(() => scores.SinglePlayerScores.Count));
            Assert.True(game.RunUntil(() => File.Exists(saved), 300));
            game.Frames(10);
            Assert.Contains("<GamerTag>Guest</GamerTag>", File.ReadAllText(saved));

            game.Press(0, GameDriver.B);
            game.AtMenu();
        }

        [Fact]
        public void StartPausesAndTheMenuResumesOrQuits()
        {
            SinglePlayer singlePlayer = StartSinglePlayer();
            game.Press(0, GameDriver.Start);
            Assert.IsType<PauseScreen>(game.Top);
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Top == singlePlayer, 100));

            // An A still held when the menu opens chooses nothing, and a press counts for one
            // frame.
            game.Hold(0, GameDriver.A, true);
            game.Press(0, GameDriver.Start);
            Assert.IsType<PauseScreen>(game.Top);
            game.Hold(0, GameDriver.A, false);
            var listener = (PopMenuListener)GameDriver.Field(game.Top, "menuListener");
            game.Press(0, GameDriver.B);
            Assert.False(game.Get(() => listener.IsBPressed));
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Top == singlePlayer, 100));

            game.Press(0, GameDriver.Back);
            Assert.IsType<PauseScreen>(game.Top);
            game.Press(0, GameDriver.Down);
            game.Press(0, GameDriver.A);
            Assert.True(game.RunUntil(() => game.Screens.Count == 0, 100));
            Assert.True(singlePlayer.IsExpired);
            game.AtMenu();
        }
    }
}
