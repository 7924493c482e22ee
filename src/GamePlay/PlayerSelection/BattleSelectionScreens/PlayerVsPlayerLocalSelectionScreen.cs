#define HIDE_BATTLE_SCREEN_PREVIOUS_WINNER

namespace FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Modes.Battle;

    public sealed class PlayerVsPlayerLocalSelectionScreen : BattleSelectionScreenBase
    {
        private static readonly TimeSpan TimeToCountDown = TimeSpan.FromMilliseconds(1500);

        private readonly PlayerIndex? player1;
        private readonly PlayerIndex? player2;
        private readonly AvatarDescription avatar1;
        private readonly AvatarDescription avatar2;

        public PlayerVsPlayerLocalSelectionScreen(GameSystem gameSystem, PlayerIndex initiatingPlayerIndex)
            : base(gameSystem, initiatingPlayerIndex)
        {

            SetupSelectionModules();

            battleResult = new GameResult.BattleResult();
        }

        public PlayerVsPlayerLocalSelectionScreen(
            GameSystem gameSystem,
            PlayerIndex player1,
            PlayerIndex player2,
            AvatarDescription avatar1,
            AvatarDescription avatar2,
            GameResult.BattleResult battleResult,
            PlayerVsPlayerLocal previousPlayerVsPlayerLocal)
            : base(gameSystem, null)
        {
            this.player1 = player1;
            this.player2 = player2;
            this.avatar1 = avatar1;
            this.avatar2 = avatar2;
            this.battleResult = battleResult;
            previousGame = previousPlayerVsPlayerLocal;

            SetupSelectionModules();
        }

        protected override void DrawTitle(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.BattleResultBackdrop != null)
            {
                spriteBatch.Draw(TextureLibrary.BattleResultBackdrop, new Rectangle(576, 248, 782, 750), Color.White);
            }

#if HIDE_BATTLE_SCREEN_PREVIOUS_WINNER
            if (battleResult.Team1Won)
            {
                selectionModules[0].IsAvatarHidden = true;

                if (selectionModules[0].AvatarPhotoFrame != null && selectionModules[0].AvatarPhotoFrame.RenderTarget != null)
                {
                    spriteBatch.Draw(selectionModules[0].AvatarPhotoFrame.RenderTarget, new Rectangle(760, 400, 400, 600), Color.White);
                }
            }
            else if (battleResult.Team2Won)
            {
                selectionModules[1].IsAvatarHidden = true;

                if (selectionModules[1].AvatarPhotoFrame != null && selectionModules[1].AvatarPhotoFrame.RenderTarget != null)
                {
                    spriteBatch.Draw(selectionModules[1].AvatarPhotoFrame.RenderTarget, new Rectangle(760, 400, 400, 600), Color.White);
                }
            }
            else
            {
                selectionModules[0].IsAvatarHidden = false;
                selectionModules[1].IsAvatarHidden = false;
            }
#endif


            if (battleResult.Team1Won || battleResult.Team2Won)
            {
                string str = "Winner!";
                Vector2 size = gameSystem.Font36.MeasureString(str);

                spriteBatch.DrawString(gameSystem.Font36, str, new Vector2(960 - (size.X / 2), 349 - (size.Y / 2)), Color.White);
            }

            string scoreStr = string.Format("{0} - {1}", battleResult.Team1TotalWins, battleResult.Team2TotalWins);
            Vector2 scoreStrSize = gameSystem.Font36.MeasureString(scoreStr);

            spriteBatch.DrawString(gameSystem.Font36, scoreStr, new Vector2(960 - (scoreStrSize.X / 2), 438 - (scoreStrSize.Y / 2)), Color.White);

            if (TextureLibrary.Battle != null)
            {
                spriteBatch.Draw(TextureLibrary.Battle, new Rectangle(180, 42, 1574, 220), Color.White);
            }
        }

        protected override sealed void SetupSelectionModules()
        {
            if (initiatingPlayerIndex.HasValue)
            {
                selectionModules = new System.Collections.Generic.List<PlayerSelectionModule>
                                   {
                                       new PlayerSelectionModule(gameSystem, 192, 260, initiatingPlayerIndex.Value, false),
                                       new PlayerSelectionModule(gameSystem, 1380, 260, false)
                                   };
            }
            else if (player1.HasValue && player2.HasValue && avatar1 != null && avatar2 != null)
            {
                selectionModules = new System.Collections.Generic.List<PlayerSelectionModule>
                                   {
                                       new PlayerSelectionModule(gameSystem, 192, 260, player1.Value, avatar1, false),
                                       new PlayerSelectionModule(gameSystem, 1380, 260, player2.Value, avatar2, false)
                                   };

                if (battleResult.IsTie)
                {
                    selectionModules[0].AvatarPhotoFrame.PlayEmotionPositive();
                    selectionModules[1].AvatarPhotoFrame.PlayEmotionPositive();
                }
                else if (battleResult.Team1Won)
                {
                    selectionModules[0].AvatarPhotoFrame.PlayEmotionPositive();
                    selectionModules[1].AvatarPhotoFrame.PlayEmotionNegative();
                }
                else if (battleResult.Team2Won)
                {
                    selectionModules[0].AvatarPhotoFrame.PlayEmotionNegative();
                    selectionModules[1].AvatarPhotoFrame.PlayEmotionPositive();
                }
            }
            else
            {
                throw new Exception("Invalid Data for SetupSelectionModules in battle");
            }
        }

        protected sealed override void TryToStartGame()
        {
            TryToStartBattleGame();
        }

        protected sealed override void TryToStartBattleGame()
        {
            if (HowManyPlayersConfirmed() == 2)
            {
                AbandonPreviousGame();

                PlayerSelectionModule player1Config = selectionModules[0];
                PlayerSelectionModule player2Config = selectionModules[1];

                gameSystem.StartGameBattle(
                    player1Config.PlayerIndex,
                    player2Config.PlayerIndex,
                    battleResult.Team1TotalWins,
                    battleResult.Team2TotalWins,
                    player1Config.AvatarDescription,
                    player2Config.AvatarDescription);

                isExpired = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (AreAnyModulesAbandoned())
            {
                ResetBattleResults();
            }
        }
    }
}
