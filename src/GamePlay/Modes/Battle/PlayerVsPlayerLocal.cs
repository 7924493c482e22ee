/*
 * Runs a local two-player battle on one console. Each of the two pads gets its own board and
 * avatar photo frame, and both pads are watched for pause. When the match ends,
 * AddNewPlayerSelectionScreen turns the boards' active flags into a BattleResult carrying running
 * win totals. It then pushes a selection screen seeded with the same pads, avatars and result, and
 * marks this game as expiring.
 */
namespace FractureHD.GamePlay.Modes.Battle
{
    using System.Collections.Generic;
    using Avatars;
    using Common;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using PlayerSelection.BattleSelectionScreens;

    public sealed class PlayerVsPlayerLocal : BattleBase
    {
        private readonly PlayerIndex _player1;
        private readonly PlayerIndex _player2;
        private readonly AvatarDescription _player1Avatar;
        private readonly AvatarDescription _player2Avater;

        public PlayerVsPlayerLocal(
            GameSystem gameSystem,
            int gamesWonBoardOne,
            int gamesWonBoardTwo,
            PlayerIndex player1,
            PlayerIndex player2,
            AvatarDescription player1AvatarDescription,
            AvatarDescription player2AvatarDescription)
            : base(gameSystem, gamesWonBoardOne, gamesWonBoardTwo)
        {
            _player1 = player1;
            _player2 = player2;
            _player1Avatar = player1AvatarDescription;
            _player2Avater = player2AvatarDescription;

            // Fields are assigned before SetupGame because the overrides below read them.
            SetupGame();
        }

        protected sealed override void SetupAvatars()
        {
            AvatarPhotoFramePlayer1 = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, _player1Avatar);
            AvatarPhotoFramePlayer2 = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, _player2Avater);
        }

        protected sealed override void AddPlayers()
        {
            GameBoardOne.AddPlayer(_player1, true, 3);
            GameBoardTwo.AddPlayer(_player2, true, 3);
        }

        protected sealed override void SetupPauseMonitor()
        {
            // Only the two playing pads are handed to the pause monitor.
            var playersToPlay = new List<PlayerIndex> { _player1, _player2 };

            PauseMonitor = new PauseMonitor(gameSystem, playersToPlay, this);
        }

        public sealed override void AddNewPlayerSelectionScreen()
        {
            // Totals start from the counts passed into the constructor, so they accumulate across
            // rematches.
            var result = new GameResult.BattleResult();

            result.Team1TotalWins = GamesWonBoardOne;
            result.Team2TotalWins = GamesWonBoardTwo;

            // Both boards inactive counts as a tie and credits a win to each side, so a 2-1 record
            // becomes 3-2. Otherwise the board that is still active wins, and if both are still
            // active Team2 is credited.
            if (GameBoardOne.IsActive == false && GameBoardTwo.IsActive == false)
            {
                result.IsTie = true;
                result.Team1TotalWins++;
                result.Team2TotalWins++;
            }
            else if (GameBoardTwo.IsActive == false)
            {
                result.Team1Won = true;
                result.Team1TotalWins++;
            }
            else
            {
                result.Team2Won = true;
                result.Team2TotalWins++;
            }

            // Avatars are read back from the photo frames rather than taken from the constructor
            // arguments.
            var screen = new PlayerVsPlayerLocalSelectionScreen(
                gameSystem,
                _player1,
                _player2,
                AvatarPhotoFramePlayer1.AvatarDescription,
                AvatarPhotoFramePlayer2.AvatarDescription,
                result,
                this);

            gameSystem.GameScreenManagerInstance.AddGameScreen(screen);
            isExpiring = true;
        }
    }
}
