/*
 * Runs a cooperative game in which the listed players share one game board. The constructor stores
 * players and avatar descriptions, then the base SetupGame calls the overrides below in a fixed
 * order, so the board exists before players are added and before the unfreeze manager is built
 * from it. Each frame the base Update drives music, fall speed, avatars and the board. This class
 * then updates the unfreeze manager. Once the board goes inactive it builds a high score, pushes a
 * high score screen and marks itself expired on the following Update.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using FractureHD.GamePlay.Modes;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.GamePlay;
using FractureHD.Entities;
using FractureHD.HighScores;
using FractureHD.GamePlay.PlayerSelection;
using Microsoft.Xna.Framework.GamerServices;
using FractureHD.Common;
using FractureHD.Avatars;

namespace FractureHD.GamePlay.Modes
{
    public sealed class Cooperative : GamePlayBase
    {
        #region Field Region
     
      
        /// <summary>
        /// Built from the board's user-controlled block managers, so it can only be created after
        /// SetupGame has run.
        /// </summary>
        private readonly CooperativeUnfreezeManager cooperativeUnfreezeManager;
        private ScoreDisplayModule scoreDisplayModule; 

        /// <summary>
        /// Fed by NotifyBlocksHaveBeenEliminated and read by Score; it is separate from the board's
        /// ScoreManager, which the display and high score use.
        /// </summary>
        int HexagonsEliminated = 0;
       

        
        private GameBoard gameBoard;

        /// <summary>
        /// One frame per player, in the same order as players; Draw relies on this to pair frame i
        /// with block manager i.
        /// </summary>
        private List<AvatarPhotoFrame> avatars = new List<AvatarPhotoFrame>();
        
        readonly List<PlayerIndex> players;
        Dictionary<PlayerIndex, AvatarDescription> avatarDescriptions;
     
        #endregion

        #region Constructor

        public Cooperative(GameSystem gameSystem, List<PlayerIndex> playerIndexes, Dictionary<PlayerIndex, AvatarDescription> avatarDescriptions)
            : base(gameSystem)
        {

            // These fields must be set before SetupGame, because the overrides it calls read
            // players and avatarDescriptions.
            players = playerIndexes;

            this.avatarDescriptions = avatarDescriptions;

            SetupGame();

            cooperativeUnfreezeManager = new CooperativeUnfreezeManager(gameBoard.userControlledBlockManagers.ToArray());
          
     

        }

        #endregion

        #region Protected Methods

        protected override sealed void SetupAvatars()
        {

            for (int i = 0; i < players.Count; ++i)
            {
                var playerIndex = players[i];

                var avatar = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, playerIndex);
                // Players without an entry get no description assigned to their frame.
                if (avatarDescriptions.ContainsKey(playerIndex))
                {
                    avatar.AvatarDescription = avatarDescriptions[playerIndex];
                }
                avatars.Add(avatar);
            }
        }

        protected override sealed void AddPlayers()
        {
            // Spreads players across board columns: 2 players land on columns 3 and 9, 3 on 3, 7
            // and 11, and 4 on 2, 5, 8 and 11. Any other count leaves start and step at zero, so
            // every player goes to column 0.
            int xStart = 0;
            
            int xIncrement = 0;

            if (players.Count == 2)
            {
                xStart = 3;
                xIncrement = 6;
            }
             else if (players.Count == 3 )
            {
                xStart = 3;
                xIncrement = 4;
            }
            else if (players.Count == 4 )
            {
                xStart = 2;
                xIncrement = 3;
            }



            for (int i = 0; i < players.Count; ++i)
            {
                var playerIndex = players[i];
               
                int xPosition = xStart + (xIncrement * i);
                    
                
                gameBoard.AddPlayer(playerIndex, false, xPosition);
            }
          

        }

        protected override sealed void StartGame()
        {
            gameBoard.StartGameBoard();
        }

        protected override sealed void SetupGameBoards()
        {
            // A single board is created and shared by all players.
            gameBoard = new GameBoard(gameSystem, 385, 2, 7, 1,15,0,0);
           
        }

        protected override sealed void SetupScoreDisplayModules()
        {
            scoreDisplayModule = new ScoreDisplayModule(gameSystem, this, gameBoard);
        }

        #endregion

        #region Updating

        protected override void UpdateFallSpeed()
        {
            // Speed rises linearly with level: level 1 gives about 2.87, and level 3 gives 2.87 +
            // 2 × 0.8, about 4.47.
            gameBoard.SetFallSpeed(2.8666666f + ((gameBoard.Level - 1) * .8f));
            

        }

        protected override void UpdateAvatars(GameTime gameTime)
        {
            foreach (var avatar in avatars)
            {
                avatar.Update(gameTime);
            }
        }

        protected override void UpdateGameBoards()
        {
            gameBoard.Update();
        }

        public override void Update(GameTime gameTime)
        {
            
            base.Update(gameTime);
            // Runs after the base update, which has already updated the board this frame.
            cooperativeUnfreezeManager.Update();

            // Expiry takes two steps: the frame that detects game over sets isExpiring, and the
            // next Update sets isExpired after the base update has run once more.
            if (isExpiring)
            {
                isExpired = true;
                return;
            }
           
            if (!gameBoard.IsActive)
            {
                // Pairs each player with its frame's current avatar description for the
                // player-selection screen handed to the high score screen.
                Dictionary<PlayerIndex, AvatarDescription> testDescriptions = new Dictionary<PlayerIndex, AvatarDescription>();
                for (int i = 0; i < players.Count; ++i)
                {
                    if (avatars.Count >= i)
                    {
                        testDescriptions.Add(players[i],avatars[i].AvatarDescription);
                    }
                }

                CooperativePlayerSelectionScreen cooperativePlayerSelectionScreen = new CooperativePlayerSelectionScreen(gameSystem, players, testDescriptions, this);
                List<string> gamerTags = new List<string>();
                foreach(var player in players)
                {
                     // Players who are not signed in are recorded as Guest.
                     string gamerTag = "Guest";
                    if(Gamer.SignedInGamers[player] != null)
                    {
                        gamerTag = Gamer.SignedInGamers[player].Gamertag;
                    }
                    gamerTags.Add(gamerTag);

                }
                // The record takes the board's ScoreManager score and level, not this class's
                // Score property.
                var cooperativeScore = new CooperativeHighScore
                { Score = (uint)gameBoard.ScoreManager.Score, Level = (uint)gameBoard.Level, GamerTags = gamerTags };
                gameSystem.GameScreenManagerInstance.AddGameScreen(new HighScoreScreen(gameSystem, cooperativePlayerSelectionScreen,players.ToArray(), cooperativeScore));
                isExpiring = true;
                // Replacing the list leaves UpdateAvatars and DrawRenderTargets with no frames to
                // process from now on.
                avatars = new List<AvatarPhotoFrame>();
                
            }
        }

        protected override void SetupPauseMonitor()
        {
            this.PauseMonitor = new PauseMonitor(gameSystem, players, this);
        }

        public override void DrawRenderTargets()
        {
            foreach (var avatar in avatars)
            {
                avatar.DrawRenderTargets();
            }
            

        }

        protected override void SetMusic()
        {
            gameSystem.AudioManagerInstance.RequestMusic(gameBoard.Level, gameBoard.LevelProgress);
        }

        public int Score
        {
            // Each eliminated hexagon is worth 6, so 5 hexagons give 30.
            get { return HexagonsEliminated * 6; }
        }

       
        public void NotifyBlocksHaveBeenEliminated(int count)
        {
            HexagonsEliminated += count;
        }

        #endregion

        #region Drawing
        public override void Draw()
        {

            gameSystem.SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied,SamplerState.LinearClamp,DepthStencilState.None,RasterizerState.CullNone,null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
    

            //draws the score on the right
            if (gameBoard.IsActive)
            {
                // During play the displayed score is shown; once the board stops, the final score
                // is shown directly.
                scoreDisplayModule.DrawRight(gameSystem.SpriteBatchInstance, gameBoard.ScoreManager.DisplayedScore);

            }
            else
            {
                scoreDisplayModule.DrawRight(gameSystem.SpriteBatchInstance, gameBoard.ScoreManager.Score);
            }

          
            
            if(!isExpiring)
            {

                for (int i = 0; i < avatars.Count; ++i)
                {
                    // Frame i is drawn relative to block manager i's on-screen position, as a 200
                    // by 300 rectangle moved 135 left and 96 up.
                    var ordinal = gameBoard.userControlledBlockManagers[i].GetOnScreenPosition();
                    AvatarPhotoFrame avatar = avatars[i];
                    if (avatar.RenderTarget != null)
                    {
                       gameSystem.SpriteBatchInstance.Draw(avatar.RenderTarget, new Rectangle(ordinal.X - 135, ordinal.Y - 86 - 10, 200, 300), Color.White);
                    }

                }
            }

            // Immediate sort mode draws in call order, so the board lands on top of the avatars.
            gameBoard.Draw();


            gameSystem.SpriteBatchInstance.End();
        }
        #endregion
    }
}
