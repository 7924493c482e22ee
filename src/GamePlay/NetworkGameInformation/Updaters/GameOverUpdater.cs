/*
 * Carries the player-dead message between a local and a remote board, under the PlayerDead code
 * with guaranteed delivery. GetUpdateToSend yields a one-byte payload on every call once the local
 * board is inactive and null before that; any received payload marks the remote board inactive,
 * whatever it contains.
 */
namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    public sealed class GameOverUpdater : UpdaterBase
    {
        public GameOverUpdater(GameBoardBase local, GameBoardBase remote)
            : base(local, remote)
        {
        }

        public override bool RequiresGuaranteedDelivery
        {
            get
            {
                return true;
            }
        }
        public override RemoteInstruction ProcessorType
        {
            get
            {
                return RemoteInstruction.PlayerDead;
            }
        }
        protected override void ApplyUpdate(byte[] data)
        {
            Remote.IsActive = false;
        }
        public override byte[] GetUpdateToSend()
        {
            if (!Local.IsActive)
            {
                return new byte[] { byte.MaxValue };
            }
            return null;
        }
    }
}
