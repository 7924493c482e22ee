/*
 * Carries the local board's count of cleared pieces to the remote side. Outgoing, the count
 * becomes four BitConverter bytes, sent only when it has changed and without guaranteed delivery.
 * Incoming bytes are read back as an Int32 onto the remote board.
 */
namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    using System;

    public sealed class NumberOfPiecesClearedUpdater : UpdaterBase
    {
        public NumberOfPiecesClearedUpdater(GameBoardBase local, GameBoardBase remote)
            : base(local, remote)
        {}

         private int _lastNumberOfPiecesCleared;

         public sealed override bool RequiresGuaranteedDelivery
         {
             get { return false; }
         }

         public sealed override RemoteInstruction ProcessorType
         {
             get { return RemoteInstruction.NumberOfPiecesCleared; }
         }

         protected sealed override void ApplyUpdate(byte[] data)
         {
             Remote.NumberOfPiecesCleared = BitConverter.ToInt32(data, 0);
         }

         public sealed override byte[] GetUpdateToSend()
         {
             // The cached value starts at zero, so nothing is sent until the count first differs
             // from zero. Returning null means there is no update this time.
             if (_lastNumberOfPiecesCleared != Local.NumberOfPiecesCleared)
             {
                 _lastNumberOfPiecesCleared = Local.NumberOfPiecesCleared;
                 return BitConverter.GetBytes(Local.NumberOfPiecesCleared);
             }

             return null;
         }
    }
}
