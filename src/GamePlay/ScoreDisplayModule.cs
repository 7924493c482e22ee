/*
 * Draws a stats panel: the background texture stretched over the given rectangle, then four
 * right-aligned rows showing score, board level, elapsed play time and pieces cleared. DrawLeft
 * and DrawRight only supply fixed rectangles for the two sides of the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Text.RegularExpressions;

//  Organizes and displays all important game stats...

namespace FractureHD.GamePlay
{
    public class ScoreDisplayModule
    {
        private readonly GameSystem _gameSystem;                                //  We store the GameSystem locally for easy access.
        private readonly Modes.GamePlayBase _game;                              //  We store the gameplay mode locally for easy access.
        private readonly GameBoard _gameBoard;                                  //  We store the game board locally for easy access.
        /// <summary>
        /// Replaces every character that is neither a digit nor a comma with a space, so a group
        /// separator such as a period from another culture shows as a space.
        /// </summary>
        private static readonly Regex NonUsDigitFormat = new Regex(@"[^,\d]", RegexOptions.Compiled);

        public ScoreDisplayModule(GameSystem gameSystem, Modes.GamePlayBase game, GameBoard gameBoard)
        {
            _gameSystem = gameSystem;
            _game = game;
            _gameBoard = gameBoard;
        }

        public void DrawRight(SpriteBatch spriteBatchInstance, int score)
        {
            // The panel is 302 by 812 at x = 1573; the left panel differs only in x = 59.
            Draw(spriteBatchInstance, score, new Rectangle(1573, 248, 302, 812));
        }

        public void DrawLeft(SpriteBatch spriteBatchInstance, int score)
        {
            Draw(spriteBatchInstance, score, new Rectangle(59, 248, 302, 812));
        }

        public void Draw(SpriteBatch spriteBatchInstance, int score, Rectangle rectangle)
        {
            spriteBatchInstance.Draw(TextureLibrary.ScoreDisplayModule, rectangle, Color.White);

            // Row heights are absolute screen values and ignore rectangle.Y. Spacing is 382 / 2 −
            // 10 = 181, so rows sit at 382, 563, 744 and 925. Each string's x is marginRight minus
            // its measured width, which right-aligns it.
            int marginTop = 382;
            int spacing = marginTop/2 - 10;
            int marginRight = rectangle.X + 226;

            string scoreDisplay;
            // The "0,0" format pads small numbers, so 5 would show as "05"; scores under 1000
            // therefore use plain ToString. 1234567 shows as "1,234,567" where the culture groups
            // with commas.
            if (score >= 1000)
            {
                scoreDisplay = String.Format("{0:0,0}", score);
            }
            else
            {
                scoreDisplay = score.ToString();
            }

            scoreDisplay = NonUsDigitFormat.Replace(scoreDisplay, " ");
    
            spriteBatchInstance.DrawString(_gameSystem.Font24,
               scoreDisplay,
               new Vector2(marginRight - _gameSystem.Font24.MeasureString(scoreDisplay).X, marginTop),
               Color.White);

            spriteBatchInstance.DrawString(_gameSystem.Font24,
                _gameBoard.Level.ToString(),
                new Vector2(marginRight - _gameSystem.Font24.MeasureString(_gameBoard.Level.ToString()).X, marginTop + spacing),
                Color.White);

            // Shows TimeSpan minutes and seconds. Minutes wrap at 60 because whole hours are not
            // displayed.
            string timeLeft = String.Format("{0:00}:{1:00}", _game.GamePlayTimeElapsed.Minutes, _game.GamePlayTimeElapsed.Seconds);
            spriteBatchInstance.DrawString(_gameSystem.Font24,
                timeLeft,
                new Vector2(marginRight - _gameSystem.Font24.MeasureString(timeLeft).X, marginTop + spacing * 2),
                Color.White);

            spriteBatchInstance.DrawString(_gameSystem.Font24,
                                           string.Format("{0}", _gameBoard.NumberOfPiecesCleared),
                new Vector2(marginRight - _gameSystem.Font24.MeasureString(string.Format("{0}", _gameBoard.NumberOfPiecesCleared)).X,
                            marginTop + spacing * 3),
                Color.White);
        }


    }
}
