/*
 * Battle mode for a networked match: it sets up photo frames for players one and two, but it adds
 * only player one to the first board and to the pause monitor.
 */
namespace FractureHD.GamePlay.Modes.Battle
{
    using System.Collections.Generic;
    using Avatars;
    using Common;
    using Microsoft.Xna.Framework;

    public sealed class PlayerVsPlayerLive : BattleBase
    {
        public PlayerVsPlayerLive(GameSystem gameSystem, int gamesWonBoardOne, int gamesWonBoardTwo)
            : base(gameSystem, gamesWonBoardOne, gamesWonBoardTwo)
        {
        }

        protected sealed override void SetupAvatars()
        {
            AvatarPhotoFramePlayer1 = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, PlayerIndex.One);
            AvatarPhotoFramePlayer2 = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, PlayerIndex.Two);
        }

        /// <summary>
        /// Only the local player is added; the other board is played across the network.
        /// </summary>
        protected sealed override void AddPlayers()
        {
            GameBoardOne.AddPlayer(PlayerIndex.One, true, 3);
        }

        protected sealed override void SetupPauseMonitor()
        {
            PauseMonitor = new PauseMonitor(gameSystem, new List<PlayerIndex> { PlayerIndex.One }, this);
        }

        /// <summary>
        /// Instead of opening a player selection screen, this only sets the inherited expiring
        /// flag.
        /// </summary>
        public sealed override void AddNewPlayerSelectionScreen()
        {
            isExpiring = true;
        }
    }
}
