/*
 * Copies the local player's piece moves onto the remote board, one packet for each frame in which
 * any move was applied. GetUpdateToSend reads the Applied flags of the first user-controlled
 * manager on the Local board and packs them into a five-byte flag array. ApplyUpdate replays each
 * set flag on the first manager of the Remote board. It reports that it does not need guaranteed
 * delivery.
 */
namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    public sealed class MovementUpdater : UpdaterBase
    {
        /// <summary>
        /// Each member's numeric value is the index of its flag byte in the packet, so MoveLeft is
        /// byte 0 and RotateCounterClockwise is byte 4.
        /// </summary>
        private enum UserControllerInstructions : byte
        {
            MoveLeft,
            MoveRight,
            Flip,
            RotateClockwise,
            RotateCounterClockwise,
        }

        /// <summary>
        /// One buffer is reused for every send, so the array returned by one call is overwritten by
        /// the next call that has moves to send.
        /// </summary>
        private readonly byte[] _movementData = new byte[5];

        public override bool RequiresGuaranteedDelivery
        {
			get { return false; }
        }

        public override RemoteInstruction ProcessorType
        {
            get
            {
                return RemoteInstruction.ControllerMovement;
            }
        }

        public MovementUpdater(GameBoardBase local, GameBoardBase remote) : base(local, remote)
        {
        }

        protected override void ApplyUpdate(byte[] data)
        {
            // Packets of any length other than five are ignored. Flags are replayed in index
            // order, so a packet with left, flip and clockwise set moves left, then flips, then
            // rotates.
            if (data == null || data.Length != 5) return;
            for (int a = 0; a < data.Length; a++)
            {
                // Only the value 1 counts as set, and other nonzero bytes are ignored.
                if (data[a] == 1)
                {
                    switch ((UserControllerInstructions)a)
                    {
                        case UserControllerInstructions.MoveLeft:
                            Remote.userControlledBlockManagers[0].TryMoveLeft();
                            break;
                        case UserControllerInstructions.MoveRight:
                            Remote.userControlledBlockManagers[0].TryMoveRight();
                            break;
                        case UserControllerInstructions.RotateClockwise:
                            Remote.userControlledBlockManagers[0].RotateClockwise();
                            break;
                        case UserControllerInstructions.RotateCounterClockwise:
                            Remote.userControlledBlockManagers[0].RotateCounterClockwise();
                            break;
                        case UserControllerInstructions.Flip:
                            Remote.userControlledBlockManagers[0].TryFlipHorizontal();
                            break;
                    }
                }
            }
        }

        public override byte[] GetUpdateToSend()
        {
            bool needsToSend = Local.userControlledBlockManagers[0].AppliedLeft ||
                Local.userControlledBlockManagers[0].AppliedRight ||
                Local.userControlledBlockManagers[0].AppliedRotateClockwise ||
                Local.userControlledBlockManagers[0].AppliedRotateCounterClockwise ||
                Local.userControlledBlockManagers[0].AppliedFlip;

            // When no move was applied this frame, the method returns null instead of a packet.
            if (needsToSend)
            {
                // The buffer is zeroed first because it still holds the flags from the previous
                // send.
                for (int i = 0; i < _movementData.Length; i++) _movementData[i] = 0;   // clear array
                if (Local.userControlledBlockManagers[0].AppliedLeft)
                    _movementData[(int)UserControllerInstructions.MoveLeft] = 1;
                if (Local.userControlledBlockManagers[0].AppliedRight)
                    _movementData[(int)UserControllerInstructions.MoveRight] = 1;
                if (Local.userControlledBlockManagers[0].AppliedRotateClockwise)
                    _movementData[(int)UserControllerInstructions.RotateClockwise] = 1;
                if (Local.userControlledBlockManagers[0].AppliedRotateCounterClockwise)
                    _movementData[(int)UserControllerInstructions.RotateCounterClockwise] = 1;
                if (Local.userControlledBlockManagers[0].AppliedFlip)
                    _movementData[(int)UserControllerInstructions.Flip] = 1;
                return _movementData;
            }
            return null;
        }
    }
}
