/*
 * Runs a local battle between one controller player on board one and a robot on board two. The
 * constructor stores the player index, both avatars and the robot level, hands the win tallies to
 * the base class and then calls SetupGame. The overrides fill in the parts that are particular to
 * this mode: the boards' occupants, the photo frames and the pause monitor.
 * AddNewPlayerSelectionScreen turns the two boards' states into a BattleResult, queues the
 * selection screen with it and marks this mode as expiring.
 */
#region Using Statements
using System.Collections.Generic;
using FractureHD.GamePlay;
using FractureHD.GamePlay.GameResult;
using FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens;
using FractureHD.LED;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

#endregion

namespace FractureHD.GamePlay.Modes.Battle
{
    // Local - AI battle mode
    public sealed class PlayerVsXboxLocal : BattleBase
    {
        readonly PlayerIndex _player1;
        readonly int _robotLevel;

        readonly AvatarDescription playerAvatar;
        readonly AvatarDescription robotAvatar;

        #region constructor
        /// <summary>
        /// The base constructor finishes before these fields are assigned, so SetupGame is called
        /// here, after they hold their values.
        /// </summary>
        public PlayerVsXboxLocal(GameSystem gameSystem, int playerWins, int robotWins, PlayerIndex player, AvatarDescription avatar, AvatarDescription robotAvatar, int robotLevel)
            : base(gameSystem, playerWins, robotWins)
        {
            this._player1 = player;
            this._robotLevel = robotLevel;

            playerAvatar = avatar;
            this.robotAvatar = robotAvatar;

            SetupGame();
        }
        #endregion

        #region Overrides
        int playerWins { get { return GamesWonBoardOne; } }
        int robotWins { get { return GamesWonBoardTwo; } }

        protected override void AddPlayers()
        {
            // Board one holds the local player; board two, added next, holds the robot at the
            // stored level.
            GameBoardOne.AddPlayer(this._player1, true, 3);
            GameBoardTwo.AddRobot(true,3, this._robotLevel);
        }

        protected override void SetupAvatars()
        {
            AvatarPhotoFramePlayer1 = new FractureHD.Avatars.AvatarPhotoFrame(FractureHD.Common.CommonRegistry.GraphicsDevice, playerAvatar);
            AvatarPhotoFramePlayer2 = new FractureHD.Avatars.AvatarPhotoFrame(FractureHD.Common.CommonRegistry.GraphicsDevice, robotAvatar);
        }

         public override void AddNewPlayerSelectionScreen()
        {
            // Starts from the tallies of earlier games, then adds one win for this game's outcome.
            BattleResult battleResult = new BattleResult();
            battleResult.PlayerWins = GamesWonBoardOne;
            battleResult.RobotWins = GamesWonBoardTwo;

            // Both boards inactive counts as a tie, and each side gets a win, so 2 to 1 becomes 3
            // to 2.
            if (!GameBoardOne.IsActive && !GameBoardTwo.IsActive)
            {
                battleResult.IsTie = true;
                battleResult.RobotWins += 1;
                battleResult.PlayerWins += 1;
            }
            else if (!GameBoardTwo.IsActive)
            {
                battleResult.PlayerWon = true;
                battleResult.PlayerWins += 1;
            }
            else
            {
                battleResult.RobotWon = true;
                battleResult.RobotWins += 1;
            }

            battleResult.RobotLevel = _robotLevel;

            var screen = new PlayerVsXBoxSelectionScreen(gameSystem, _player1, AvatarPhotoFramePlayer1.AvatarDescription, battleResult, this, AvatarPhotoFramePlayer2.AvatarDescription);
            gameSystem.GameScreenManagerInstance.AddGameScreen(screen);
            // Set after the selection screen is queued, so the next screen is in place when this
            // one expires.
            isExpiring = true;
        }

        protected override void SetupPauseMonitor()
        {
            // Only the one local player is listed, because the robot has no controller to pause
            // with.
            var players = new List<PlayerIndex>();
            players.Add(_player1);
            PauseMonitor = new PauseMonitor(gameSystem, players, this);
        } 
        #endregion
    }
}
