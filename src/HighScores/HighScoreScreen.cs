/*
 * Shows the high-score table as a transparent overlay. The private constructor records an optional
 * new single-player or cooperative score, starts an asynchronous save, sorts all scores and
 * selects the new entry. Each frame the background fades and the display module updates. Once the
 * fade is done, a fresh A press by any listed player closes the screen; after five minutes it
 * closes anyway. Expire hands over to the next screen at most once.
 */
namespace FractureHD.HighScores
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using FractureHD.Common;
    using FractureHD.ControllerMonitor;
    using FractureHD.SharedGameScreenElements;

    public sealed class HighScoreScreen : IGameScreen, IGameDrawableComponent
    {
        private readonly GameSystem gameSystem;

        private static readonly TimeSpan MaxDisplayTime = TimeSpan.FromMinutes(5);

        private readonly IGameScreen _nextGameScreen;

        private readonly PlayerIndexMonitor[] _playerMonitors;
        private readonly PlayerIndex[] _players;

        private readonly SinglePlayerHighScore _singlePlayerHighScore;
        private readonly CooperativeHighScore _cooperativeHighScore;

        private HighScoreDisplayModule _highScoreDisplayModule;

        /// <summary>
        /// Each public constructor passes at most one new score, so the private one receives either
        /// none or one kind.
        /// </summary>
        public HighScoreScreen(GameSystem gameSystem, IGameScreen nextGameScreen, params PlayerIndex[] players) : this(gameSystem, nextGameScreen, players, null, null)
        {
        }

        public HighScoreScreen(GameSystem gameSystem, IGameScreen nextGameScreen, PlayerIndex[] players, SinglePlayerHighScore singlePlayerHighScore) : this(gameSystem, nextGameScreen, players, singlePlayerHighScore, null)
        {
        }

        public HighScoreScreen(GameSystem gameSystem, IGameScreen nextGameScreen, PlayerIndex[] players, CooperativeHighScore cooperativeHighScore) : this(gameSystem, nextGameScreen, players, null, cooperativeHighScore)
        {
        }

        private HighScoreScreen(GameSystem gameSystem, IGameScreen nextGameScreen, PlayerIndex[] players, SinglePlayerHighScore singlePlayerHighScore, CooperativeHighScore cooperativeHighScore)
        {
            this.gameSystem = gameSystem;

            _nextGameScreen = nextGameScreen;

            _singlePlayerHighScore = singlePlayerHighScore;
            _cooperativeHighScore = cooperativeHighScore;

            // Creates one monitor per listed player and gives each an initial read here.
            _playerMonitors = new PlayerIndexMonitor[players.Length];
            for (var i = 0; i < players.Length; ++i)
            {
                _playerMonitors[i] = new PlayerIndexMonitor(players[i]);
                _playerMonitors[i].Update();
            }

            _players = players;

            SetupHighScoreDisplayModule();
        }

        private readonly TransparentBackground _background = new TransparentBackground(0, 0, 0, 0, 128, 5);
        
        /// <summary>
        /// Wall-clock start time. Update compares it with DateTime.UtcNow for the five-minute
        /// limit, independent of game time.
        /// </summary>
        private readonly DateTime _start = DateTime.UtcNow;

        private bool _isExpired;

        private void SetupHighScoreDisplayModule()
        {
            int displayModuleX = 390;
            int displayModuleY = 134;

            var manager = new HighScoreManager(gameSystem);

            IHighScore highScore = null;
            // highScore remembers the new entry so it can be found again by reference after
            // sorting.
            if (_singlePlayerHighScore != null)
            {
                manager.HighScoreCollection.AddSinglePlayerHighScore(_singlePlayerHighScore);
                highScore = _singlePlayerHighScore; 
                manager.SaveHighScoresAsync();
            }
            if (_cooperativeHighScore != null)
            {
                manager.HighScoreCollection.AddCooperativeScore(_cooperativeHighScore);
                highScore = _cooperativeHighScore;
                manager.SaveHighScoresAsync();
            }

            var highScores = manager.GetAll();
            
            // Sorted with the list's default comparer, which relies on the entries' own
            // comparison.
            highScores.Sort();

            int selectedIndex = 0;
            if (highScore != null)
            {
                // Reference comparison finds the new entry. If it is absent, or no new score was
                // given, the first row stays selected.
                for (int index = 0; index < highScores.Count; index++)
                {
                    if (highScores[index] == highScore)
                    {
                        selectedIndex = index;
                    }
                }
            }
            
            _highScoreDisplayModule = new HighScoreDisplayModule(this.gameSystem, displayModuleX, displayModuleY, highScores, selectedIndex, _players);
        }

        public void Update(GameTime gameTime)
        {
            _background.Update();

            _highScoreDisplayModule.Update();

            // The timeout is checked before input, so the screen expires even if nobody presses a
            // button.
            if (DateTime.UtcNow > _start + MaxDisplayTime)
            {
                Expire();
            }

            // Input is ignored until the fade completes, the same condition under which the prompt
            // is drawn.
            if(_background.IsFadeComplete)
            {
                for (var playerIndex = 0; playerIndex < _playerMonitors.Length; ++playerIndex)
                {
                    _playerMonitors[playerIndex].Update();

                    // Closing needs a fresh press of A: pressed now and released in the previous
                    // state, so an A still held from the screen before does not close it.
                    var buttonState = _playerMonitors[playerIndex].currentState.Buttons;

                    if (buttonState.A == ButtonState.Pressed)
                    {
                        if (_playerMonitors[playerIndex].previousGamePadState.Buttons.A == ButtonState.Released)
                        {
                            Expire();
                        }
                    }
                }
            }
            
        }

        private void Expire()
        {
            // This guard keeps the next screen from being added twice when the timeout and a
            // press, or two players, trigger on the same or later frames.
            if (_isExpired)
            {
                return;
            }
            
            // With no next screen, the screen only marks itself expired.
            if(_nextGameScreen != null)
            {   
                gameSystem.GameScreenManagerInstance.AddGameScreen(_nextGameScreen);
            }

            _isExpired = true;
        }

        public void DrawRenderTargets()
        {
            
        }

        public void Draw()
        {
            
            CommonRegistry.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);

            _background.Draw(CommonRegistry.SpriteBatch);

            _highScoreDisplayModule.Draw(CommonRegistry.SpriteBatch);

            if (_background.IsFadeComplete)
            {
                const string pressAText = "to continue.";
                
                var pressAStringWidth = (int)this.gameSystem.Font24.MeasureString(pressAText).X;

                const int aButtonWidth = 60;

                const int buttonAToTextSpacing = 20;

                // The button and text form one group centred across 1920 pixels. With text 200
                // wide, the group is 280 wide and starts at x 820, and the text begins at 900, 20
                // pixels below the button's top.
                int group2Width = aButtonWidth + buttonAToTextSpacing + pressAStringWidth;

                const int group2Y = 866;

                int group2X = (1920 - group2Width) / 2;

                var aButtonRectangle = new Rectangle(group2X, group2Y, aButtonWidth, aButtonWidth);
                var textPosition = new Vector2(group2X + aButtonWidth + buttonAToTextSpacing, group2Y + buttonAToTextSpacing);
                
                DrawButtonHelper.DrawButton(CommonRegistry.SpriteBatch, ControllerButtonImages.A, aButtonRectangle);
                CommonRegistry.SpriteBatch.DrawString(this.gameSystem.Font24, pressAText, textPosition, Color.White);
            }

            CommonRegistry.SpriteBatch.End();
        }

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            get
            {
                return IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer;
            }
        }

        public bool IsTransparent
        {
            get
            {
                return true;
            }
        }

        public bool IsExpired
        {
            get { return _isExpired; }
        }
    }
}
