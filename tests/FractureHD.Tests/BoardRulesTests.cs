/*
 * Checks the board rules, the players and the battles on objects built directly against the
 * running game. Every test first returns to the menu, either itself or through NewBoard. Grid
 * cells are set by column and row, and update calls are run through game.Do or game.Get. State the
 * tests need but cannot reach, such as the robot's mode and actions, TryDropPieces and the screen
 * manager's list, is reached through GameDriver.Field or reflection.
 */
using System.Reflection;
using FractureHD.Entities;
using FractureHD.GamePlay;
using FractureHD.GamePlay.GameResult;
using FractureHD.GamePlay.Modes.Battle;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FractureHD.Tests
{
    /// <summary> The rules of the board, the players on it and the battles, on boards of the running game. </summary>
    public class BoardRulesTests
    {
        readonly GameDriver game = GameDriver.Instance;

        GameBoard NewBoard()
        {
            game.AtMenu();
            // Each test gets a new board, so grid changes do not carry over between tests.
            return game.Get(() => new GameBoard(game.Game, 385, 2, 7, 1, 15, 0, 0));
        }

        [Fact]
        public void AMatchOfThreeClearsScoresAndRaisesTheLevel()
        {
            GameBoard board = NewBoard();
            game.Do(() =>
            {
                // Three more clears take the count from 147 to 150, at which the test expects the
                // level to become 2.
                board.NumberOfPiecesCleared = 147;
                // The three Color1 cells at (2,20), (3,21) and (2,22) form the match. The Color2
                // cell at (4,22) differs in colour and must stay.
                board.grid[2, 20].SetColor(Hexagon.Colors.Color1);
                board.grid[3, 21].SetColor(Hexagon.Colors.Color1);
                board.grid[2, 22].SetColor(Hexagon.Colors.Color1);
                board.grid[4, 22].SetColor(Hexagon.Colors.Color2);
                board.Update();
            });
            Assert.True(board.grid[2, 20].IsEmpty && board.grid[3, 21].IsEmpty && board.grid[2, 22].IsEmpty);
            Assert.Equal(Hexagon.Colors.Color2, board.grid[4, 22].Color);
            Assert.Equal(150, board.NumberOfPiecesCleared);
            // Clearing this one group of three is expected to score 1.
            Assert.Equal(1, board.ScoreManager.Score);
            Assert.Equal(2, board.Level);
        }

        [Fact]
        public void AFallingHexagonStopsOnTheOneBelow()
        {
            GameBoard board = NewBoard();
            game.Do(() =>
            {
                // A resting piece at row 22 and a loose one at row 10 in column 4. Rows within a
                // column step by two, so after 300 updates the loose piece should rest at row 20
                // while the board stays active.
                board.grid[4, 22].SetColor(Hexagon.Colors.Color1);
                board.grid[4, 10].SetColor(Hexagon.Colors.Color2);
                for (int i = 0; i < 300; i++)
                    board.Update();
            });
            Assert.True(board.grid[4, 10].IsEmpty);
            Assert.Equal(Hexagon.Colors.Color2, board.grid[4, 20].Color);
            Assert.True(board.grid[4, 20].IsAtRest);
            Assert.True(board.IsActive);
        }

        [Fact]
        public void AFullColumnEndsTheGame()
        {
            GameBoard board = NewBoard();
            game.Do(() =>
            {
                // Rows 0 to 22 in steps of two are the 12 cells of column 2. With the column full,
                // one update makes the board inactive.
                for (int y = 0; y <= 22; y += 2)
                    board.grid[2, y].SetColor(Hexagon.Colors.Color1);
                board.Update();
            });
            Assert.False(board.IsActive);
        }

        [Fact]
        public void AFrozenCooperativePlayerIsFreedOnceTheStartIsClear()
        {
            GameBoard board = NewBoard();
            game.Do(() =>
            {
                // After StartGameBoard the first player can move and the second starts frozen.
                board.AddPlayer(PlayerIndex.One, false, 3);
                board.AddPlayer(PlayerIndex.Two, false, 9);
                board.StartGameBoard();
            });
            UserControlManagerBase first = board.userControlledBlockManagers[0], second = board.userControlledBlockManagers[1];
            var unfreeze = new CooperativeUnfreezeManager(board.userControlledBlockManagers.ToArray());
            Assert.False(first.IsFrozen);
            Assert.True(second.IsFrozen);

            // Before the first player's piece has dropped, one unfreeze update leaves the second
            // player frozen.
            game.Do(() => unfreeze.Update());
            Assert.True(second.IsFrozen);

            game.Do(() =>
            {
                // TryDropPieces is private, so reflection calls it on the first player. The
                // unfreeze update after it frees the second player.
                typeof(UserControlManagerBase).GetMethod("TryDropPieces", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(first, null);
                unfreeze.Update();
            });
            Assert.False(second.IsFrozen);
        }

        [Fact]
        public void TheRobotChoosesAMoveThatMakesAMatch()
        {
            GameBoard board = NewBoard();
            UserControlManagerBase robot = null;
            game.Do(() =>
            {
                // A tall column at the edge keeps every move at the same height, so the match decides.
                for (int y = 8; y <= 22; y += 2)
                    board.grid[0, y].SetColor(y % 4 == 0 ? Hexagon.Colors.Color2 : Hexagon.Colors.Color3);
                // A lone Color1 at (7,21), with a next piece of Color1, Color1 and Color2, gives
                // the robot a move that joins Color1 pieces.
                board.grid[7, 21].SetColor(Hexagon.Colors.Color1);
                // Twenty updates let the set cells settle before the robot is added and the board
                // starts.
                for (int i = 0; i < 20; i++)
                    board.Update();
                board.AddRobot(true, 3, 10);
                robot = board.userControlledBlockManagers[0];
                robot.h1ColorNext = Hexagon.Colors.Color1;
                robot.h2ColorNext = Hexagon.Colors.Color1;
                robot.h3ColorNext = Hexagon.Colors.Color2;
                board.StartGameBoard();
            });
            FieldInfo mode = typeof(UserControlManagerRobotBase).GetField("mode", BindingFlags.NonPublic | BindingFlags.Instance);
            // The robot plans on another thread. Once its mode leaves WaitingForThread, its chosen
            // actions are read and must have a positive score and lie on the board.
            Assert.True(game.RunUntil(() => mode.GetValue(robot).ToString() != "WaitingForThread", 200));
            object actions = GameDriver.Field(robot, "actions");
            Assert.True((byte)actions.GetType().GetField("Score").GetValue(actions) > 0);
            Assert.True((bool)actions.GetType().GetField("IsOnBoard").GetValue(actions));
        }

        [Fact]
        public void TheResizerGivesAColumnToTheBoardThatClearedMore()
        {
            game.AtMenu();
            GameBoard left = null, right = null;
            GameBoardResizer resizer = null;
            game.Do(() =>
            {
                left = new GameBoard(game.Game, 385, 2, 3, 1, 10, 0, 3);
                right = new GameBoard(game.Game, 760, 2, 3, 1, 10, 3, 0, true);
                resizer = new GameBoardResizer(game.Game, left, right);
                // Left has cleared 12 pieces and right none. Each pass feeds the resizer one
                // update, then lets both boards apply whatever resize it set.
                left.NumberOfPiecesCleared = 12;
                for (int i = 0; i < 4; i++)
                {
                    // GameTime's second argument is the elapsed time, so each call counts as ten
                    // seconds, the interval the battle test waits on.
                    resizer.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(10)));
                    left.TryProcessGameBoardResize();
                    right.TryProcessGameBoardResize();
                }
            });
            Assert.Equal(2, left.CurrentGameBoardResize.ColumnsDisabledRight);
            Assert.Equal(4, right.CurrentGameBoardResize.ColumnsDisabledLeft);
        }

        [Fact]
        public void ABattleWhereBothBoardsFillIsATieForBoth()
        {
            game.AtMenu();
            BattleResult result = game.Get(() =>
            {
                // With both boards marked inactive, the battle ends with both filled.
                // AddNewPlayerSelectionScreen then puts the result on the selection screen it
                // pushes. The earlier tally of 2 and 1 is expected to become 3 and 2, one more win
                // each.
                var battle = new PlayerVsPlayerLocal(game.Game, 2, 1, PlayerIndex.One, PlayerIndex.Two, AvatarDescription.CreateRandom(), AvatarDescription.CreateRandom());
                ((GameBoard)GameDriver.Field(battle, "GameBoardOne")).IsActive = false;
                ((GameBoard)GameDriver.Field(battle, "GameBoardTwo")).IsActive = false;
                battle.AddNewPlayerSelectionScreen();
                // The new selection screen is on top. It is taken off the manager's private list
                // so it never runs, and only its result is read.
                IGameScreen screen = game.Top;
                ((System.Collections.Generic.List<IGameScreen>)typeof(GameScreenManager)
                    .GetField("gameScreens", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(game.Game.GameScreenManagerInstance)).Remove(screen);
                return (BattleResult)GameDriver.Field(screen, "battleResult");
            });
            Assert.True(result.IsTie);
            Assert.False(result.Team1Won || result.Team2Won);
            Assert.Equal(3, result.Team1TotalWins);
            Assert.Equal(2, result.Team2TotalWins);
        }

        [Fact]
        public void TheThirdTurnPassesThePieceOnAndTheSecondBuzzesTheNextPlayer()
        {
            game.AtMenu();
            var turns = new ActivePlayerIndexManager(game.Game);
            turns.AddPlayerIndex(PlayerIndex.One);
            turns.AddPlayerIndex(PlayerIndex.Two);
            // With two players, the first completed turn leaves player two's rumble at 0, the
            // second sets it to 8, and the third makes player two active.
            turns.NotifyTurnComplete();
            Assert.Equal(0, GameDriver.Field(game.Game.VibrationManagerInstance, "playerTwo"));
            turns.NotifyTurnComplete();
            Assert.Equal(8, GameDriver.Field(game.Game.VibrationManagerInstance, "playerTwo"));
            turns.NotifyTurnComplete();
            Assert.Equal(PlayerIndex.Two, turns.ActivePlayerIndex);

            // The rumble runs for eight frames and stops.
            game.Frames(9);
            Assert.Equal(0, GameDriver.Field(game.Game.VibrationManagerInstance, "playerTwo"));
        }
    }
}
