/*
 * Runs short gamepad rumbles for up to four players by keeping a frame countdown per player.
 * BuzzPlayer adds to a countdown, and Update, called once per frame, runs the right motor at half
 * strength while the count is positive and turns it off otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
namespace FractureHD
{
    public class VibrationManager
    {
        private int playerOne, playerTwo, playerThree, playerFour;

        public void Update()
        {
            // Vibration is set on every call, including zero, so a pad stops as soon as its count
            // runs out.
            if (playerOne > 0)
            {
                playerOne--;
                GamePad.SetVibration(PlayerIndex.One, 0, 0.5f);
            }
            else
                GamePad.SetVibration(PlayerIndex.One, 0, 0);

            if (playerTwo > 0)
            {
                playerTwo--;
                GamePad.SetVibration(PlayerIndex.Two, 0, 0.5f);
            }
            else
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);

            if (playerThree > 0)
            {
                playerThree--;
                GamePad.SetVibration(PlayerIndex.Three, 0, 0.5f);
            }
            else
                GamePad.SetVibration(PlayerIndex.Three, 0, 0);

            if (playerFour > 0)
            {
                playerFour--;
                GamePad.SetVibration(PlayerIndex.Four, 0, 0.5f);
            }
            else
                GamePad.SetVibration(PlayerIndex.Four, 0, 0);
        }

        public void BuzzPlayer(PlayerIndex playerIndex)
        {
            // Buzzes stack, so two calls in one frame give 16 frames of rumble.
            if (playerIndex == PlayerIndex.One)
                playerOne += 8;
            else if (playerIndex == PlayerIndex.Two)
                playerTwo += 8;
            else if (playerIndex == PlayerIndex.Three)
                playerThree += 8;
            else if (playerIndex == PlayerIndex.Four)
                playerFour += 8;
        }
    }
}
