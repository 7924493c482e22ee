/*
 * Runs a one-player game on a single board with an avatar photo frame beside it. The base class
 * drives setup and the per-frame loop through the overrides here. When the board stops being
 * active, Update records a high score, pushes the single-player selection screen carrying that
 * score, and expires this game one Update later. Fall speed rises with the board's level.
 */
using Microsoft.Xna.Framework.GamerServices;

namespace FractureHD.GamePlay.Modes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using LED;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework;
    using FractureHD.GamePlay.PlayerSelection;
    using FractureHD.HighScores;
    using FractureHD.Avatars;

    public sealed class SinglePlayer : GamePlayBase
    {
        private readonly PlayerIndex playerIndex;
        private AvatarPhotoFrame avatarPhotoFrame;
        private ScoreDisplayModule scoreDisplayModule;
        private GameBoard gameBoard;
        private readonly AvatarDescription avatarDescription;
        private int framesSinceEmotion;

        public SinglePlayer(GameSystem gameSystem, PlayerIndex playerIndex, AvatarDescription avatarDescription): base(gameSystem)
        {
            this.playerIndex = playerIndex;
            this.avatarDescription = avatarDescription;
            // The fields are assigned first, so the setup overrides, which read playerIndex and
            // avatarDescription, find them set if SetupGame reaches them.
            SetupGame();
        }

        protected override void SetupGameBoards()
        {
            gameBoard = new GameBoard(gameSystem, 385, 2, 7, 1, 15, 0, 0);
        }

        protected override void SetupScoreDisplayModules()
        {
            scoreDisplayModule = new ScoreDisplayModule(gameSystem, this, gameBoard);
        }
        protected override void StartGame()
        {
            gameBoard.StartGameBoard();
        }

        protected override void SetupAvatars()
        {
            avatarPhotoFrame = new AvatarPhotoFrame(FractureHD.Common.CommonRegistry.GraphicsDevice, playerIndex);
            avatarPhotoFrame.AvatarDescription = avatarDescription;
        }

        protected override void AddPlayers()
        {
            gameBoard.AddPlayer(playerIndex, false, 7);
        }

        protected override void SetupPauseMonitor()
        {
            var playerIndices = new List<PlayerIndex> { playerIndex };
            // Only this player's index is handed to the pause monitor.
            PauseMonitor = new PauseMonitor(gameSystem, playerIndices, this);
        }

        protected override void SetMusic()
        {
            gameSystem.AudioManagerInstance.RequestMusic(gameBoard.Level, gameBoard.LevelProgress);
        }

        protected override void UpdateAvatars(GameTime gameTime)
        {
            avatarPhotoFrame.Update(gameTime);
        }

        protected override void UpdateGameBoards()
        {
            gameBoard.Update();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Expiry takes two steps: the Update that adds the selection screen sets isExpiring,
            // and the next Update marks the game expired.
            if (isExpiring)
            {
                isExpired = true;
                return;
            }

            if (!gameBoard.IsActive)
            {
                // Falls back to "Guest" when no gamer is signed in on this controller.
                string gamerTag = "Guest";

                SignedInGamer signedInGamer = Gamer.SignedInGamers[playerIndex];

                if (signedInGamer != null)
                    gamerTag = signedInGamer.Gamertag;
                SinglePlayerHighScore singlePlayerHighScore = new SinglePlayerHighScore
                                 {
                                     GamerTag = gamerTag,
                                     Level = (uint) gameBoard.Level,
                                     Score = (uint) gameBoard.ScoreManager.Score,
                                     Time = GamePlayTimeElapsed
                                 };
                // This game is passed along as the previous game, and the avatar description is
                // read back from the frame so the selection screen starts from the avatar shown
                // here.
                SinglePlayerSelectionScreen selectionScreen = new SinglePlayerSelectionScreen(gameSystem, playerIndex, avatarPhotoFrame.AvatarDescription, this, singlePlayerHighScore);

                gameSystem.GameScreenManagerInstance.AddGameScreen(selectionScreen);
                isExpiring = true;
            }
        }
        protected override void UpdateFallSpeed()
        {
            // Linear in level: level 1 gives about 2.87, and level 5 gives 2.87 + 3.2 = 6.07.
            gameBoard.SetFallSpeed(2.8666666f + (gameBoard.Level - 1) * 0.8f);
        }

        public override void DrawRenderTargets()
        { 
            avatarPhotoFrame.DrawRenderTargets();
        }

        public override void Draw()
        {
            // Counted once per Draw call, so the 300-frame gap is measured in drawn frames.
            framesSinceEmotion++;

            // The counter keeps running while the boost is low. Once 300 frames have passed, the
            // emotion plays on the first frame the boost exceeds 60, then waits another 300.
            if (gameBoard.ScoreManager.CurrentScoreBoostValue > 60 && framesSinceEmotion >= 300)
            {
                avatarPhotoFrame.PlayEmotionPositive();
                framesSinceEmotion = 0;
            }

            gameSystem.SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
            if (gameBoard.IsActive)
                scoreDisplayModule.DrawRight(gameSystem.SpriteBatchInstance, gameBoard.ScoreManager.DisplayedScore);

            gameBoard.Draw();

            gameBoard.DrawNextPieces(165, 45, gameBoard.userControlledBlockManagers[0]);

            // The photo frame is hidden once the game is expiring and whenever it has no render
            // target.
            if (!isExpiring && avatarPhotoFrame.RenderTarget != null)
                gameSystem.SpriteBatchInstance.Draw(avatarPhotoFrame.RenderTarget, new Rectangle(0, 490, 400, 600), Color.White);
            gameSystem.SpriteBatchInstance.End();
        }
    }
}
