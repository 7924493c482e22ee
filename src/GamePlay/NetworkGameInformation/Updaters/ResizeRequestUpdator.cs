namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    /// <summary>
    /// Used to pass resize requests between two boards (such as in a local versus match).
    /// </summary>
    public sealed class ResizeRequestUpdator : UpdaterBase
    {

        public ResizeRequestUpdator(GameBoardBase local, GameBoardBase remote)
            : base(local, remote)
        {

        }

        /// <summary>
        /// This updater sends no data, returns null and ignores any incoming update, so delivery is
        /// not guaranteed.
        /// </summary>
        public override bool RequiresGuaranteedDelivery
        {
            get { return false; }
        }

        public override RemoteInstruction ProcessorType
        {
            get { return RemoteInstruction.ResizeRequest; }
        }

        protected override void ApplyUpdate(byte[] data)
        {
        }

        public override byte[] GetUpdateToSend()
        {
            return null;
        }
    }
}
