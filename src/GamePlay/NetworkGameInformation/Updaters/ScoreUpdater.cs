/*
 * Sends the local score when it has changed since the last send, and applies a received score to
 * the remote board's score manager.
 */
using System;

namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    public sealed class ScoreUpdater : UpdaterBase
    {
        /// <summary>
        /// The last score sent. It starts at 0, so nothing is sent until the local score first
        /// differs from 0.
        /// </summary>
        private int _lastScore;

        public ScoreUpdater(GameBoardBase local, GameBoardBase remote)
            : base(local, remote)
        {
        }

        public override bool RequiresGuaranteedDelivery
        {
            get
            {
                return false;
            }
        }

        public override RemoteInstruction ProcessorType
        {
            get
            {
                return RemoteInstruction.Score;
            }
        }

        protected override void ApplyUpdate(byte[] data)
        {
            // Reads a 4-byte int from the start of the payload, mirroring BitConverter.GetBytes on
            // the sending side.
            Remote.ScoreManager.TrySetScore(BitConverter.ToInt32(data, 0));
        }

        public override byte[] GetUpdateToSend()
        {
            // Returns null when the score has not changed, which means nothing is sent this frame.
            if (_lastScore != Local.ScoreManager.Score)
            {
                _lastScore = Local.ScoreManager.Score;
                return BitConverter.GetBytes(Local.ScoreManager.Score);
            }
            return null;
        }
    }
}
