/*
 * Shared base for two-player battle modes. It builds two cross-registered game boards with a
 * resizer between them and one score display per board, then runs both boards side by side. Each
 * Update, after the base class work, drives the resizer until either board becomes inactive. On
 * that frame it asks the subclass for a player selection screen and marks itself expiring, and the
 * following Update marks it expired. Music follows whichever board is ahead, each board's fall
 * speed is driven by what its opponent has cleared, and all drawing happens in one sprite batch
 * using the camera's scaled matrix.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Avatars;
namespace FractureHD.GamePlay.Modes.Battle
{
    public abstract class BattleBase: GamePlayBase
    {       
        protected ScoreDisplayModule ScoreDisplayModule1;
        protected ScoreDisplayModule ScoreDisplayModule2;

        protected readonly int GamesWonBoardOne;
        protected readonly int GamesWonBoardTwo;
        protected GameBoard GameBoardOne;
        protected GameBoard GameBoardTwo;

        // Photos
        protected AvatarPhotoFrame AvatarPhotoFramePlayer1;
        protected AvatarPhotoFrame AvatarPhotoFramePlayer2;       
        
        protected GameBoardResizer Resizer;
        
        /// <summary>
        /// The games-won tallies are passed in and stay fixed for the life of this instance.
        /// </summary>
        protected BattleBase(GameSystem gameSystem, int gamesWonBoardOne, int gamesWonBoardTwo): base(gameSystem)
        {
            this.GamesWonBoardOne = gamesWonBoardOne;
            this.GamesWonBoardTwo = gamesWonBoardTwo;
        }
           
        protected sealed override void SetupGameBoards()
        {        
            GameBoardOne = new GameBoard(gameSystem, 385, 2, 3, 1, 10, 0,3);
            GameBoardTwo = new GameBoard(gameSystem, 760, 2, 3, 1, 10, 3,0, true);
            // Each board is told about the other, so both must exist before either registration
            // runs.
            GameBoardOne.RegisterBattlingGameBoard(GameBoardTwo);
            GameBoardTwo.RegisterBattlingGameBoard(GameBoardOne); 
            // Built last because it takes both finished boards.
            Resizer = new GameBoardResizer(gameSystem, GameBoardOne, GameBoardTwo);             

        }
      
        protected sealed override void SetupScoreDisplayModules()
        {
            ScoreDisplayModule1 = new ScoreDisplayModule(gameSystem, this, GameBoardOne);
            ScoreDisplayModule2 = new ScoreDisplayModule(gameSystem, this, GameBoardTwo);
        }
        
        protected sealed override void StartGame()
        {
            GameBoardOne.StartGameBoard();
            GameBoardTwo.StartGameBoard();            
        }

        /// <summary>
        /// Picks the board with the higher level and uses its progress. On a tie the level is
        /// shared and the larger progress wins. For example, levels 3 and 3 with progress 0.4 and
        /// 0.7 request level 3 at 0.7, while levels 5 and 2 request level 5 with board one's
        /// progress.
        /// </summary>
        protected sealed override void SetMusic()
        {
            int level = 0;
            float progress = 0;
            if (GameBoardOne.Level > GameBoardTwo.Level)
            {
                level = GameBoardOne.Level;
                progress = GameBoardOne.LevelProgress;
            }
            else
                if (GameBoardTwo.Level > GameBoardOne.Level)
                {
                    level = GameBoardTwo.Level;
                    progress = GameBoardTwo.LevelProgress;
                }
                else
                {
                    level = GameBoardOne.Level;

                    if (GameBoardOne.LevelProgress > GameBoardTwo.LevelProgress)
                    {
                        progress = GameBoardOne.LevelProgress;
                    }
                    else
                    {
                        progress = GameBoardTwo.LevelProgress;
                    }
                }

            gameSystem.AudioManagerInstance.RequestMusic(level, progress);
        }

        protected override void UpdateFallSpeed()
        {
            // Each board starts from the same base speed and adds the opponent's cleared-piece
            // count divided by 30, so 60 pieces cleared by one player add 2 to the other's speed.
            GameBoardOne.SetFallSpeed(2.8666666f + GameBoardTwo.NumberOfPiecesCleared / 30);
            GameBoardTwo.SetFallSpeed(2.8666666f + GameBoardOne.NumberOfPiecesCleared / 30);
        }

        /// <summary>
        /// The battle ends as soon as either board stops being active.
        /// </summary>
        public bool IsGameOver()
        {
            if (!GameBoardOne.IsActive || !GameBoardTwo.IsActive)
                return true;

            return false;
        }

        protected override void UpdateAvatars(GameTime gameTime)
        {            
            AvatarPhotoFramePlayer1.Update(gameTime);
            AvatarPhotoFramePlayer2.Update(gameTime);          
        }
        protected override void UpdateGameBoards()
        {
            GameBoardOne.Update();
            GameBoardTwo.Update();
        }

        public sealed override void Update(GameTime gameTime)
        {       
            base.Update(gameTime);

            // The expiring flag set below turns into expiry on the next Update, which leaves one
            // more frame after the selection screen is added.
            if (isExpiring == true)
                isExpired = true;
            else
            {
                if (IsGameOver() == true)
                {
                    AddNewPlayerSelectionScreen();
                    isExpiring = true;
                }
                else
                {                  
                    // The resizer only advances while both boards are still active.
                    Resizer.Update(gameTime);
                }
            }
        }

        public abstract void AddNewPlayerSelectionScreen();

        /// <summary>
        /// Renders the avatar photo frames and the resizer into their render targets, which Draw
        /// then places on screen.
        /// </summary>
        public sealed override void DrawRenderTargets()
        {                 
            AvatarPhotoFramePlayer1.DrawRenderTargets();
            AvatarPhotoFramePlayer2.DrawRenderTargets();
            Resizer.DrawRenderTargets();          
        }

        public sealed override void Draw()
        {            
            gameSystem.SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
            
            // Draw the photo frames
            if (isExpiring == false
                && AvatarPhotoFramePlayer1.RenderTarget != null
                && AvatarPhotoFramePlayer2.RenderTarget != null
                ) // need conditional in case RenderTarget hasn't been setup.
            {   
                // Player1
                FractureHD.Entities.Ordinal2d GameBoardOneOnScreenPosition = GameBoardOne.userControlledBlockManagers[0].GetOnScreenPosition();
                // The photo sits 135 left of and 96 above the board's first user-controlled block
                // position, at 200 by 300.
                gameSystem.SpriteBatchInstance.Draw(AvatarPhotoFramePlayer1.RenderTarget, new Rectangle(GameBoardOneOnScreenPosition.X - 135, GameBoardOneOnScreenPosition.Y - 86 - 10, 200, 300), Color.White);               

                // Player2
                FractureHD.Entities.Ordinal2d GameBoardTwoOnScreenPosition = GameBoardTwo.userControlledBlockManagers[0].GetOnScreenPosition();
                gameSystem.SpriteBatchInstance.Draw(AvatarPhotoFramePlayer2.RenderTarget, new Rectangle(GameBoardTwoOnScreenPosition.X - 135, GameBoardTwoOnScreenPosition.Y - 86 - 10, 200, 300), Color.White);                                             
            }

            // While both boards play, the displayed score is shown; once either board is inactive,
            // each side shows ScoreManager.Score instead.
            if (GameBoardOne.IsActive && GameBoardTwo.IsActive)
            {
                ScoreDisplayModule1.DrawLeft(gameSystem.SpriteBatchInstance, GameBoardOne.ScoreManager.DisplayedScore);
                ScoreDisplayModule2.DrawRight(gameSystem.SpriteBatchInstance,GameBoardTwo.ScoreManager.DisplayedScore);               
            }
            else
            {
                ScoreDisplayModule1.DrawLeft(gameSystem.SpriteBatchInstance, GameBoardOne.ScoreManager.Score);
                ScoreDisplayModule2.DrawRight(gameSystem.SpriteBatchInstance,GameBoardTwo.ScoreManager.Score); 
            }
            // With SpriteSortMode.Immediate, items are drawn in call order. The boards therefore
            // cover the photos and scores, and the resizer and next-piece previews land on top of
            // the boards.
            GameBoardOne.Draw();
            GameBoardTwo.Draw();
            Resizer.Draw();
            GameBoardOne.DrawNextPieces(165, 45, GameBoardOne.userControlledBlockManagers[0]);
            GameBoardTwo.DrawNextPieces(1580, 45, GameBoardTwo.userControlledBlockManagers[0]);
            gameSystem.SpriteBatchInstance.End();
        }
    }
}
