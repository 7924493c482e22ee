/*
 * Periodically rebalances two battle boards according to how many pieces each side cleared. Update
 * runs a three-state cycle. A ten-second timer drives the clock display. When it runs out, resize
 * amounts are recomputed and shrinks are queued. Grows are queued once both boards finish their
 * pending resizes, and the timer restarts once those finish too. The clock is also slid sideways
 * by a damped offset that follows the left board's resize amount.
 */
using Microsoft.Xna.Framework.Graphics;
namespace FractureHD.GamePlay.Modes.Battle
{
    using System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Xna.Framework;
    using GamePlay;
    using LED;

    public sealed class GameBoardResizer
    {
        private static readonly TimeSpan RefreshTime = new TimeSpan(0, 0, 10);
        private NetworkSessionManager networkSessionManager;

        private enum Mode
        {
            WaitingOnTimer,
            WaitingOnResizeSmall,
            WaitingOnResizeLarge
        }

        private Mode _mode;
        private readonly Clock _clockDisplay;
        private TimeSpan _elapsedTime;
        private readonly GameBoardBase _left;
        private readonly GameBoardBase _right;
        private int _leftClearedThisRound;
        private int _rightClearedThisRound;
        private int _leftClearedSinceLastRound;
        private int _rightClearedSinceLastRound;
        private int _leftPreviousResize;
        private int _leftResize;
        private int _rightPreviousResize;
        private int _rightResize;

        private float _xOffset;
        private float _xOffsetPrevious;
        private float _xOffsetTarget;

        public GameBoardResizer(GameSystem gameSystem, GameBoardBase left, GameBoardBase right, NetworkSessionManager networkSessionManager = null)
        {
            _clockDisplay = new Clock(gameSystem);

            _left = left;
            _right = right;

            this.networkSessionManager = networkSessionManager;
        }

        public void Update(GameTime gameTime)
        {
            // In a networked game only the host runs the cycle, and without a manager or session
            // it runs every time. A client returns before the offset smoothing as well.
            if (networkSessionManager != null && networkSessionManager.NetworkSession != null && !networkSessionManager.NetworkSession.IsHost)
                return;

            switch (_mode)
            {
                case Mode.WaitingOnTimer:
                    _elapsedTime += gameTime.ElapsedGameTime;
                    // Sweeps from 0 to 360 degrees over the ten seconds, so 2.5 s elapsed gives 90
                    // degrees.
                    _clockDisplay.SetDegree((float)_elapsedTime.TotalMilliseconds * 360 / (float)RefreshTime.TotalMilliseconds);
                    if (_elapsedTime >= RefreshTime)
                    {
                        FreezeCounts();
                        ApplyShrink();
                        _mode = Mode.WaitingOnResizeSmall;
                    }
                    break;
                case Mode.WaitingOnResizeSmall:
                    _clockDisplay.SetDegree(0);
                    if (!_left.HasPendingGameBoardResize && !_right.HasPendingGameBoardResize)
                    {
                        // Grows wait for both boards to finish, so every shrink of this round
                        // completes before any grow is queued.
                        ApplyGrow();
                        _mode = Mode.WaitingOnResizeLarge;
                    }
                    break;
                case Mode.WaitingOnResizeLarge:
                    if (!_left.HasPendingGameBoardResize && !_right.HasPendingGameBoardResize)
                    {
                        _elapsedTime = new TimeSpan();
                        _mode = Mode.WaitingOnTimer;
                    }
                    _clockDisplay.SetDegree(0);
                    break;
            }

            // The two resize amounts start at 0, move in opposite steps and clamp symmetrically,
            // so right is always the negation of left. A left amount of -2 gives a target of 150.
            _xOffsetTarget = -(_leftResize * 75);
            VerletValues();
        }

        private void ApplyGrow()
        {
            // The queued value is 3 plus the resize amount, which the -3 to 3 clamp keeps within 0
            // to 6.
            if (_leftResize < _leftPreviousResize)
                _left.QueueGameBoardResize(0, 3 + _leftResize);
            if (_rightResize < _rightPreviousResize)
                _right.QueueGameBoardResize(3 + _rightResize, 0);
        }

        private void ApplyShrink()
        {
            if (_leftResize > _leftPreviousResize)
                _left.QueueGameBoardResize(0, 3 + _leftResize);
            if (_rightResize > _rightPreviousResize)
                _right.QueueGameBoardResize(3 + _rightResize, 0);
        }

        private void FreezeCounts()
        {
            _leftClearedSinceLastRound += _leftClearedThisRound;
            _rightClearedSinceLastRound += _rightClearedThisRound;
            // NumberOfPiecesCleared is a running total, so subtracting everything counted in
            // earlier rounds leaves only this round's clears. For example, a total of 30 with 10
            // from earlier rounds gives 20.
            _leftClearedThisRound = _left.NumberOfPiecesCleared - _leftClearedSinceLastRound;
            _rightClearedThisRound = _right.NumberOfPiecesCleared - _rightClearedSinceLastRound;
            _leftPreviousResize = _leftResize;
            _rightPreviousResize = _rightResize;

            // Integer division counts whole groups of six, and one side must lead by at least two
            // groups. 20 against 5 gives 3 minus 0 and shifts one step, while 11 against 5 gives 1
            // minus 0 and changes nothing.
            if ((_leftClearedThisRound / 6) - (_rightClearedThisRound / 6) > 1)
            {
                _leftResize--;
                _rightResize++;
            }

            if ((_rightClearedThisRound / 6) - (_leftClearedThisRound / 6) > 1)
            {
                _rightResize--;
                _leftResize++;
            }


            ClampValues(ref _leftResize, -3, 3);
            ClampValues(ref _rightResize, -3, 3);
        }

        public void DrawRenderTargets()
        {
            _clockDisplay.DrawRenderTargets();
        }

        public void Draw()
        {
            _clockDisplay.Draw((int)_xOffset);
        }

        private static void ClampValues(ref int value, int min, int max)
        {
            if (value > max)
                value = max;

            if (value < min)
                value = min;
        }

        private void VerletValues()
        {
            float xOffsetPrevious = _xOffset;
            float difference = _xOffsetTarget - _xOffset;
            // Damped follow: each new step is 0.3 of the previous step plus 0.3 of the remaining
            // distance. Starting at rest from 0 toward 150, the offset goes to 45, then to 90.
            _xOffset += 0.3f * (_xOffset - _xOffsetPrevious) + difference * 0.3f;
            _xOffsetPrevious = xOffsetPrevious;
        }
    }
}
