/*
 * Shows a ten-row scrolling window of a high-score list, which the given pads scroll with the left
 * stick or D-pad. Update limits movement to one step per few frames, sums directions from all pads
 * and clamps the window's first row. Draw then renders rows from that first row, shortening long
 * gamer tags with an ellipsis and right-aligning digit-grouped scores. With the constructor that
 * takes an ordinal, the window opens on that score and only that row is drawn bright.
 */
namespace FractureHD.HighScores
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using ControllerMonitor;
    using Entities;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public sealed class HighScoreDisplayModule
    {
        /// <summary>
        /// Matches any character other than a comma or digit, so a culture-specific group separator
        /// becomes a space: under a culture that groups with a period, 12.345 is drawn as 12 345.
        /// </summary>
        private static readonly Regex NonUsDigitFormat = new Regex("[^,\\d]", RegexOptions.Compiled);

        private static readonly Color BrightColor = new Color(255, 255, 255);
        private static readonly Color DimColor = new Color(255, 255, 255, 125);

        /// <summary>
        /// Minimum number of Update calls between scroll steps while a direction is held.
        /// </summary>
        private const int framesBetweenScrolls = 5;
        private readonly Ordinal2d _leftAlign;
        private readonly List<IHighScore> _scores;
        private readonly int _initialOrdinal;
        private int _targetOrdinal;
        private readonly GameSystem _gameSystem;
        /// <summary>
        /// False for the first constructor, which leaves _initialOrdinal at 0 and draws every row
        /// bright.
        /// </summary>
        private readonly bool _targetsSpecificScore;

        private PlayerIndexMonitor[] playerIndexMonitors;

        private int _framesSinceMove;

        public HighScoreDisplayModule(GameSystem gameSystem, int xOnScreenPosition, int yOnScreenPosition, List<IHighScore> highScores, IEnumerable<PlayerIndex> playerIndices)
        {
            _gameSystem = gameSystem;
            _leftAlign = new Ordinal2d();
            _leftAlign.X = xOnScreenPosition;
            _leftAlign.Y = yOnScreenPosition;
            _scores = highScores;

            List<PlayerIndexMonitor> monitors = new List<PlayerIndexMonitor>();

            foreach (PlayerIndex p in playerIndices)
            {
                monitors.Add(new PlayerIndexMonitor(p));
            }

            playerIndexMonitors = monitors.ToArray();
        }

        public HighScoreDisplayModule(GameSystem gameSystem, int xOnScreenPosition, int yOnScreenPosition, List<IHighScore> highScores, int highScoreInitialOrdinal, IEnumerable<PlayerIndex> playerIndices)
            : this(gameSystem, xOnScreenPosition, yOnScreenPosition, highScores, playerIndices)
        {
            _initialOrdinal = highScoreInitialOrdinal;
            _targetsSpecificScore = true;
            // The window starts at the highlighted score but is clamped: with 25 scores and
            // ordinal 20, the first row becomes 15, showing ranks 16 to 25.
            _targetOrdinal = _initialOrdinal;
            ConstrainTargetOrdinal();
        }

        public void Update()
        {
            _framesSinceMove++;

            foreach (PlayerIndexMonitor m in playerIndexMonitors)
            {
                m.Update();
            }

            // The counter resets only when a step is taken, so a fresh press after idling moves
            // the window immediately.
            if (_framesSinceMove >= framesBetweenScrolls)
            {
                int appliedDirection = 0;

                foreach (PlayerIndexMonitor p in playerIndexMonitors)
                {
                    // Each pad adds 1 for down and subtracts 1 for up past 0.85 stick deflection.
                    // Opposite inputs from two pads cancel, and two pads pushing down move the
                    // window two rows.
                    if (p.currentState.ThumbSticks.Left.Y < -0.85f || p.currentState.DPad.Down == ButtonState.Pressed)
                        appliedDirection++;

                    if (p.currentState.ThumbSticks.Left.Y > 0.85f || p.currentState.DPad.Up == ButtonState.Pressed)
                        appliedDirection--;
                }

                if (appliedDirection != 0)
                {
                    _gameSystem.AudioManagerInstance.PlayChangeSelection();
                    ApplyDirectionToOrdinal(appliedDirection);
                    _framesSinceMove = 0;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.HighScoreDisplay == null)
                return;

            spriteBatch.Draw(TextureLibrary.HighScoreDisplay, new Rectangle(_leftAlign.X - 24, _leftAlign.Y - 14, 1188, 760), Color.White);

            // Rows from _targetOrdinal up to ten later are drawn, cut off at the end of the list;
            // the loop skips all other rows.
            int currentOrdinal = _targetOrdinal;

            int lastOrdinalForScreen = currentOrdinal + 10;

            if (lastOrdinalForScreen > _scores.Count)
                lastOrdinalForScreen = _scores.Count;

            // Rows start 73 pixels below the module's Y and step 64 pixels each.
            int textYPosition = 69 + _leftAlign.Y + 4;
            int currentElementYPositionWrite = 0;

            const int ElementYHeight = 64;

            for (int a = 0; a < _scores.Count; a++)
            {
                if (a >= currentOrdinal && a < lastOrdinalForScreen)
                {
                    Color color = DimColor;
                    if (a == _initialOrdinal || _targetsSpecificScore == false)
                        color = BrightColor;
                    string shortenedGamerTag = string.Format("{0}. {1}", a + 1, _scores[a].GetGamerTags);

                    // Tags wider than 767 pixels lose one character at a time from the end until
                    // the numbered tag plus an ellipsis fits.
                    if (_gameSystem.Font24.MeasureString(shortenedGamerTag).X > 767)
                    {
                        int gamerTagShortenedSize = 1;
                        string tempGamerTag = string.Format(
                            "{0}. {1}...",
                            a + 1,
                            _scores[a].GetGamerTags.Substring(0, _scores[a].GetGamerTags.Length - gamerTagShortenedSize));

                        while (_gameSystem.Font24.MeasureString(tempGamerTag).X > 767)
                        {
                            gamerTagShortenedSize++;
                            tempGamerTag = string.Format("{0}. {1}...",
                            a + 1,
                            _scores[a].GetGamerTags.Substring(0, _scores[a].GetGamerTags.Length - gamerTagShortenedSize));
                        }

                        shortenedGamerTag = tempGamerTag;
                    }

                    string scoreString;

                    // Only scores of 1000 or more get group separators; smaller ones are written
                    // plainly.
                    if (_scores[a].Score >= 1000)
                    {
                        scoreString = string.Format("{0:0,0}", _scores[a].Score);
                    }
                    else
                    {
                        scoreString = _scores[a].Score.ToString();
                    }

                    scoreString = NonUsDigitFormat.Replace(scoreString, " ");

                    // The score's right edge sits at X + 1114, and the tag's left edge at X + 25.
                    spriteBatch.DrawString(_gameSystem.Font24, scoreString, new Vector2(_leftAlign.X + 1164 - 25 - 25 - _gameSystem.Font24.MeasureString(scoreString).X, textYPosition + (ElementYHeight * currentElementYPositionWrite)), color);
                    spriteBatch.DrawString(_gameSystem.Font24, shortenedGamerTag, new Vector2(_leftAlign.X + 25, textYPosition + (ElementYHeight * currentElementYPositionWrite)), color);
                    currentElementYPositionWrite++;
                }
            }
        }

        private void ApplyDirectionToOrdinal(int appliedDirection)
        {
            _targetOrdinal += appliedDirection;
            ConstrainTargetOrdinal();
        }

        /// <summary>
        /// Clamps the window so it never starts past Count - 10, then clamps to 0; with fewer than
        /// ten scores this gives 0.
        /// </summary>
        private void ConstrainTargetOrdinal()
        {
            if (_targetOrdinal > _scores.Count - 10)
            {
                _targetOrdinal = _scores.Count - 10;
            }

            if (_targetOrdinal < 0)
                _targetOrdinal = 0;
        }
    }
}
