/*
 * Runs the player-versus-robot battle lobby, both for a fresh match and for the rematch screen
 * after a game. One player's module sits beside a RobotSelectorModule that holds the robot's level
 * and avatar. That robot module is kept outside selectionModules, so Update, DrawRenderTargets and
 * Draw each call it explicitly. After a game, the carried BattleResult drives the winner portrait,
 * the series score and the avatars' emotions. When the player confirms, the previous game is
 * abandoned, a robot battle starts with the running win tallies and robot level, and the screen
 * marks itself expired.
 */
namespace FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using FractureHD.GamePlay.GameResult;
    using FractureHD.GamePlay.Modes;

    internal sealed class PlayerVsXBoxSelectionScreen : BattleSelectionScreenBase
    {
        private readonly PlayerIndex player;
        private AvatarDescription playerAvatar;
        private AvatarDescription robotAvatar;
        
        private readonly RobotSelectorModule robotModule;

        public PlayerVsXBoxSelectionScreen(GameSystem gameSystem, PlayerIndex initiatingPlayerIndex) : base(gameSystem, initiatingPlayerIndex)
        {
            this.player = initiatingPlayerIndex;

            // The robot module must exist before SetupSelectionModules runs, because the rematch
            // branch there plays emotions on its photo frame. battleResult is assigned only
            // afterwards, and the initiating-player branch does not read it.
            this.robotModule = new RobotSelectorModule(gameSystem, 1380, 260, initiatingPlayerIndex);
            // Assigned through the property, so the starting level is clamped to the module's 1 to
            // 10 range.
            this.robotModule.Level = 5;

            this.SetupSelectionModules();
            this.battleResult = new BattleResult();
        }

        /// <summary>
        /// This rematch constructor passes null as the initiating player, which is the case
        /// SetupSelectionModules treats as a rematch. It also reuses the earlier avatars, the
        /// result and the robot level from battleResult.
        /// </summary>
        public PlayerVsXBoxSelectionScreen(GameSystem gameSystem, PlayerIndex player, AvatarDescription avatar1, BattleResult battleResult, GamePlayBase previousGame, AvatarDescription robotAvatar)
            : base(gameSystem, null)
        {

            this.robotModule = new RobotSelectorModule(gameSystem, 1380, 260, robotAvatar, battleResult.RobotLevel, player);

            // SetupSelectionModules and TryToStartBattleGame read these fields, so they are set
            // before the call below.
            this.player = player;
            this.playerAvatar = avatar1;
            this.battleResult = battleResult;
            this.previousGame = previousGame;
            this.robotAvatar = robotAvatar;

            this.SetupSelectionModules();
        }

        protected override void DrawTitle(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.BattleResultBackdrop != null)
            {
                spriteBatch.Draw(
                        TextureLibrary.BattleResultBackdrop,
                        new Rectangle(576, 248, 782, 750),
                        Color.White);
            }

            // The winner's avatar is hidden in its own module and drawn large in the centre
            // instead. The hide flags are cleared only in the final branch, when neither side has
            // won.
            if (battleResult.PlayerWon)
            {
                this.selectionModules[0].IsAvatarHidden = true;
                if (this.selectionModules[0].AvatarPhotoFrame != null && this.selectionModules[0].AvatarPhotoFrame.RenderTarget != null)
                {
                    spriteBatch.Draw(
                            this.selectionModules[0].AvatarPhotoFrame.RenderTarget,
                            new Rectangle(760, 400, 400, 600),
                            Color.White);
                }
            }
            else if (battleResult.RobotWon)
            {
                this.robotModule.IsAvatarHidden = true;
                if (this.robotModule.AvatarPhotoFrame != null && this.robotModule.AvatarPhotoFrame.RenderTarget != null)
                {
                    spriteBatch.Draw(
                            this.robotModule.AvatarPhotoFrame.RenderTarget,
                            new Rectangle(760, 400, 400, 600),
                            Color.White);
                }
            }
            else
            {
                this.selectionModules[0].IsAvatarHidden = false;
                this.robotModule.IsAvatarHidden = false;
            }

            // Text is centred on a point by subtracting half its measured size. For example, a
            // string 200 pixels wide centred at x 960 starts at 860.
            if (battleResult.Team1Won || battleResult.Team2Won)
            {
                string winnerString = "Winner!";
                Vector2 winnerStringSize = this.gameSystem.Font36.MeasureString(winnerString);
                spriteBatch.DrawString(this.gameSystem.Font36, winnerString, new Vector2(960f - winnerStringSize.X / 2, 349f - winnerStringSize.Y / 2), Color.White);
            }

            // Shows the series score as player wins then robot wins, for example "2 - 1", centred
            // on (960, 438).
            string scoreString = string.Format("{0} - {1}", battleResult.PlayerWins, battleResult.RobotWins);
            Vector2 scoreStringSize = this.gameSystem.Font36.MeasureString(scoreString);
            spriteBatch.DrawString(this.gameSystem.Font36, scoreString, new Vector2(960f - scoreStringSize.X / 2, 438f - scoreStringSize.Y / 2), Color.White);

            //Title
            if (TextureLibrary.Battle != null)
            {
                spriteBatch.Draw(TextureLibrary.Battle, new Rectangle(180, 42, 1574, 220), Color.White);
            }
        }

        protected override void SetupSelectionModules()
        {
            // A non-null initiating player means a fresh lobby, with one module bound to that
            // player; the cast follows the null check.
            if (this.initiatingPlayerIndex != null)
            {
                this.selectionModules = new List<PlayerSelectionModule>();
                this.selectionModules.Add(new PlayerSelectionModule(this.gameSystem, 192, 260, (PlayerIndex)this.initiatingPlayerIndex, true));
            }
            else
            {
                this.selectionModules = new List<PlayerSelectionModule>();
                this.selectionModules.Add(new PlayerSelectionModule(this.gameSystem, 192, 260, player, playerAvatar, true));
                
                // On a rematch, both avatars react positively on a tie; otherwise the winner
                // reacts positively and the loser negatively. If no result flag is set, no emotion
                // plays.
                if (battleResult.IsTie)
                {
                    this.selectionModules[0].AvatarPhotoFrame.PlayEmotionPositive();
                    this.robotModule.AvatarPhotoFrame.PlayEmotionPositive();
                }
                else if (battleResult.PlayerWon)
                {
                    this.selectionModules[0].AvatarPhotoFrame.PlayEmotionPositive();
                    this.robotModule.AvatarPhotoFrame.PlayEmotionNegative();
                }
                else if (battleResult.RobotWon)
                {
                    this.selectionModules[0].AvatarPhotoFrame.PlayEmotionNegative();
                    this.robotModule.AvatarPhotoFrame.PlayEmotionPositive();
                }
            }
        }

        /// <summary>
        /// The list holds a single player module, so one confirmation is enough to start the
        /// battle.
        /// </summary>
        protected sealed override void TryToStartBattleGame()
        {
            //Try and start
            if (HowManyPlayersConfirmed() == 1)
            {
                //Successfully Confirmed!!!!
                AbandonPreviousGame();

                var players = new Dictionary<PlayerIndex, AvatarDescription>();

                var playerIndexes = new List<PlayerIndex>();

                foreach (var module in this.selectionModules)
                {
                    // The Contains check keeps Dictionary.Add from throwing if two modules report
                    // the same player index.
                    if (module.HasConfirmedStart && !playerIndexes.Contains(module.PlayerIndex))
                    {
                        playerIndexes.Add(module.PlayerIndex);

                        players.Add(module.PlayerIndex, module.AvatarDescription);
                    }
                }

                // Avatars carried over from a rematch are kept. In a fresh lobby they are taken
                // from whatever the modules show at this moment.
                if (this.robotAvatar == null)
                {
                    this.robotAvatar = this.robotModule.AvatarDescription;
                }
                if (this.playerAvatar == null)
                {
                    this.playerAvatar = this.selectionModules[0].AvatarDescription;
                }

                // The current win counts and the robot module's clamped level are handed over
                // together with both avatars.
                this.gameSystem.StartGameBattleVsRobot(player, battleResult.PlayerWins, battleResult.RobotWins, playerAvatar, this.robotAvatar, this.robotModule.Level);
                
                isExpired = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The robot module is held apart from selectionModules, so it is updated explicitly
            // here.
            this.robotModule.Update(gameTime);

            // The series tally is kept only while no module has been abandoned.
            if (this.AreAnyModulesAbandoned())
            {
                ResetBattleResults();
            }
        }

        public override void DrawRenderTargets()
        {
            base.DrawRenderTargets();

            this.robotModule.DrawRenderTargets();
        }

        public override void Draw()
        {
            // Modules and title share one batch. The title is drawn last, so the winner portrait
            // and the score sit on top of the modules.
            gameSystem.SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);

            foreach (var module in this.selectionModules)
            {
                module.Draw(gameSystem.SpriteBatchInstance);
            }

            this.robotModule.Draw(gameSystem.SpriteBatchInstance);

            DrawTitle(gameSystem.SpriteBatchInstance);

            gameSystem.SpriteBatchInstance.End();
        }
    }
}
