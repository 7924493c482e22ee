/*
 * Plays two battles through the running game with scripted pad presses: a local two-player battle,
 * and one against the robot at a chosen level. Each test fills the first board with the first
 * pad's pieces so the second side wins. It then waits for the selection screen and reads the
 * private battle result it holds. Each test sets SimulateTrialMode back to true in a finally
 * block, even when an assertion fails, so later tests again see the trial.
 */
using FractureHD.GamePlay;
using FractureHD.GamePlay.GameResult;
using FractureHD.GamePlay.Modes.Battle;
using FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FractureHD.Tests
{
    public class BattleTests
    {
        readonly GameDriver game = GameDriver.Instance;

        /// <summary> The first pad drops every piece at once until its board is full. </summary>
        void FillFirstBoard(BattleBase battle)
        {
            game.DropUntilFull((GameBoard)GameDriver.Field(battle, "GameBoardOne"), 0);
        }

        [Fact]
        public void TwoPlayersBattleAndTheWinnerIsTalliedForTheRematch()
        {
            try
            {
                game.ChooseInFullVersion(2, true);
                Assert.IsType<PlayerVsPlayerLocalSelectionScreen>(game.Top);
                game.Frames(5);
                game.Press(1, GameDriver.A);
                game.Press(1, GameDriver.A);
                game.Press(0, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is PlayerVsPlayerLocal, 10));
                var battle = (PlayerVsPlayerLocal)game.Top;
                var resizer = (GameBoardResizer)GameDriver.Field(battle, "Resizer");

                // The clock runs for ten seconds, then the boards change size.
                Assert.True(game.RunUntil(() => GameDriver.Field(resizer, "_mode").ToString() != "WaitingOnTimer", 20000));

                FillFirstBoard(battle);
                Assert.True(game.RunUntil(() => game.Top is PlayerVsPlayerLocalSelectionScreen, 10));
                var result = (BattleResult)GameDriver.Field(game.Top, "battleResult");
                // Board one filled first, so team two won and the tally reads 0 to 1.
                Assert.True(result.Team2Won);
                Assert.Equal(0, result.Team1TotalWins);
                Assert.Equal(1, result.Team2TotalWins);

                game.Frames(5);
                game.Press(0, GameDriver.A);
                game.Press(1, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is PlayerVsPlayerLocal, 10));
                // The rematch starts from the kept tally, so board two already shows one game won.
                Assert.Equal(1, GameDriver.Field(game.Top, "GamesWonBoardTwo"));
                // Start, Down and A on the first pad leave the rematch before AtMenu.
                game.Press(0, GameDriver.Start);
                game.Press(0, GameDriver.Down);
                game.Press(0, GameDriver.A);
                game.AtMenu();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void TheComputerPlaysAtTheChosenLevelAndComesBackWithTheResult()
        {
            try
            {
                game.ChooseInFullVersion(3, true);
                Assert.IsType<PlayerVsXBoxSelectionScreen>(game.Top);
                var robotModule = GameDriver.Field(game.Top, "robotModule");
                game.Frames(5);
                game.Press(0, GameDriver.Up);
                // A single Up press sets the level to 6. The result later reports the same number
                // as RobotLevel.
                Assert.Equal(6, GameDriver.Field(robotModule, "level"));
                game.Press(0, GameDriver.A);
                Assert.True(game.RunUntil(() => game.Top is PlayerVsXboxLocal, 10));
                var battle = (PlayerVsXboxLocal)game.Top;
                var robotBoard = (GameBoard)GameDriver.Field(battle, "GameBoardTwo");
                // The second board is driven by the robot's control manager, not by a pad.
                Assert.IsType<UserControlManagerRobot>(robotBoard.userControlledBlockManagers[0]);

                // The robot moves and drops its own pieces.
                Assert.True(game.RunUntil(() => robotBoard.userControlledBlockManagers[0].AppliedLeft || robotBoard.userControlledBlockManagers[0].AppliedRight
                    || robotBoard.userControlledBlockManagers[0].AppliedRotateClockwise || robotBoard.userControlledBlockManagers[0].AppliedFlip, 1000));

                FillFirstBoard(battle);
                Assert.True(game.RunUntil(() => game.Top is PlayerVsXBoxSelectionScreen, 10));
                var result = (BattleResult)GameDriver.Field(game.Top, "battleResult");
                Assert.True(result.RobotWon);
                Assert.Equal(1, result.RobotWins);
                // The level chosen on the selection screen is carried through the battle into the
                // result.
                Assert.Equal(6, result.RobotLevel);

                game.Frames(5);
                game.Press(0, GameDriver.B);
                game.AtMenu();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
