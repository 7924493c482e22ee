/*
 * Base for network updaters that each handle one message code between a local and a remote board.
 * Subclasses give their code, whether delivery must be guaranteed, a payload to send and how to
 * apply a received one, while Process is the shared receive path.
 */
namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    using System;

    public abstract class UpdaterBase
    {
        public enum RemoteInstruction : byte
        {
            Score = 0,
            NumberOfPiecesCleared = 1,
            ControllerMovement = 2,
            PlayerDead = 3,
            GameBoard = 4,
            SetupRequest = 5,
            ResizeRequest = 6,
            UserControlUpdate = 7
        }

        protected GameBoardBase Local;
        protected GameBoardBase Remote;

        public abstract RemoteInstruction ProcessorType { get; }
        public abstract bool RequiresGuaranteedDelivery { get; }

        protected abstract void ApplyUpdate(byte[] data);
        public abstract byte[] GetUpdateToSend();

        protected UpdaterBase(GameBoardBase local, GameBoardBase remote)
        {
            this.Local = local;
            this.Remote = remote;
        }

        public void Process(RemoteInstruction type, byte[] data)
        {
            // Only messages longer than one byte whose first byte equals this updater's code reach
            // ApplyUpdate, without that byte; e.g. {3, 255} on the game-over updater arrives as
            // {255}.
            if ((data != null) && (data.Length > 1))
            {
                byte opCode = data[0];
                if (opCode == (byte) this.ProcessorType)
                {
                    byte[] destinationArray = new byte[data.Length - 1];
                    Array.Copy(data, 1, destinationArray, 0, destinationArray.Length);
                    this.ApplyUpdate(destinationArray);
                }
            }
        }
    }
}
