/*
 * Single-player lobby screen with one selection module at a fixed position. Opened fresh, it shows
 * instructions under the title. Opened after a game, it inserts the finished score into the
 * high-score list, saves the list, and shows it with that entry's line selected instead of the
 * instructions. Once the one player confirms, it abandons the previous game, starts a new one and
 * expires.
 */
namespace FractureHD.GamePlay.PlayerSelection
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using LED;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using FractureHD.HighScores;

    public class SinglePlayerSelectionScreen : PlayerSelectionScreenBase
    {
        private const int PlayerSelectionModuleX = 192;
        private const int PlayerSelectionModuleY = 260;
        private readonly HighScoreDisplayModule HighScoreDisplayModule;
        private readonly PlayerSelectionModule playerSelectionModule;
        private readonly SinglePlayerInstructionsModule singlePlayerInstructionsModule = new SinglePlayerInstructionsModule();

        public SinglePlayerSelectionScreen(GameSystem gameSystem, PlayerIndex playerIndex)
            : base(gameSystem, playerIndex)
        {
            playerSelectionModule = new PlayerSelectionModule
                        (
                            gameSystem: gameSystem,
                            OnScreenPositionX: PlayerSelectionModuleX,
                            OnScreenPositionY: PlayerSelectionModuleY,
                            playerIndex: playerIndex,
                            canBeRobot: false
                        );
            // Runs after playerSelectionModule is built, because that method puts this module into
            // selectionModules.
            SetupSelectionModules();
        }

        public SinglePlayerSelectionScreen(GameSystem gameSystem, PlayerIndex playerIndex, AvatarDescription avatarDescription, Modes.SinglePlayer previousGame, SinglePlayerHighScore highScore)
            : base(gameSystem, playerIndex)
        {
            // Stored so that a later confirm can abandon the finished game.
            this.previousGame = previousGame;
            playerSelectionModule = new PlayerSelectionModule
                        (
                            gameSystem: gameSystem,
                            OnScreenPositionX: PlayerSelectionModuleX,
                            OnScreenPositionY: PlayerSelectionModuleY,
                            playerIndex: playerIndex,
                            avatar: avatarDescription,
                            canBeRobot: false
                        );
            SetupSelectionModules();

            HighScoreManager localHighScoreManager = new HighScoreManager(gameSystem);
            // The new score is added to a freshly constructed manager's collection before the list
            // is read, so GetAll includes it.
            localHighScoreManager.HighScoreCollection.AddSinglePlayerHighScore(highScore);
            List<IHighScore> highScores = localHighScoreManager.GetAll();
            int highScoreLineForDisplay = 0;
            for (int i = 0; i < highScores.Count; i++)
            {
                // == on the interface type compares references, so only the object just added
                // matches. The last matching position wins, and if nothing matches the line stays
                // 0.
                if (highScores[i] == highScore)
                    highScoreLineForDisplay = i;
            }
            localHighScoreManager.SaveHighScoresAsync();



            HighScoreDisplayModule = new HighScoreDisplayModule(gameSystem, 588, PlayerSelectionModuleY, highScores, highScoreLineForDisplay, new[] { playerSelectionModule.PlayerIndex });
        }

        protected override void TryToStartGame()
        {
            // With a single module, this becomes true once its player confirms.
            if (HowManyPlayersConfirmed() == 1)
            {
                AbandonPreviousGame();
                // selectionModules[0] is playerSelectionModule, placed there by
                // SetupSelectionModules.
                gameSystem.StartGameSinglePlayer(selectionModules[0].PlayerIndex, selectionModules[0].AvatarDescription);
                isExpired = true;
            }
        }

        protected override void SetupSelectionModules()
        {
            selectionModules = new List<PlayerSelectionModule>();
            selectionModules.Add(playerSelectionModule);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The display exists only on the after-game constructor path; the fresh path leaves it
            // null.
            if (HighScoreDisplayModule != null)
                HighScoreDisplayModule.Update();

            singlePlayerInstructionsModule.Update();
        }

        protected override void DrawTitle(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.SinglePlayer != null)
                spriteBatch.Draw(TextureLibrary.SinglePlayer, new Rectangle(180, 42, 1574, 220), Color.White);
            // A high-score list replaces the instructions, so the two are never drawn together.
            if (HighScoreDisplayModule != null)
                HighScoreDisplayModule.Draw(spriteBatch);
            else
                singlePlayerInstructionsModule.Draw(spriteBatch);
        }
    }
}
