/*
 * Tracks one gamepad across frames: each Update moves the last polled state into
 * previousGamePadState before polling again, so comparing the two shows presses and releases.
 */
namespace FractureHD.ControllerMonitor
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    public class PlayerIndexMonitor
    {
        public PlayerIndex playerIndex;
        public GamePadState currentState;
        public GamePadState previousGamePadState;

        public PlayerIndexMonitor(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public void Update()
        {
            this.previousGamePadState = this.currentState;
            this.currentState = GamePad.GetState(this.playerIndex);
        }
    }
}
