/*
 * Polls gamepad connection state to tell whether the controllers that players need are unplugged.
 * Both methods call GamePad.GetState on every call and keep no state, so callers can poll them
 * every frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace FractureHD
{
    public class ControllerDisconnectMonitor
    {
        /// <summary>
        /// Returns true at the first unplugged controller, and an empty list yields false.
        /// </summary>
        public static bool AreControllersMissing(List<PlayerIndex> requiredControllers)
        {
            foreach (PlayerIndex playerIndex in requiredControllers)
            {
                GamePadState padState = GamePad.GetState(playerIndex);
                if (!padState.IsConnected)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsControllerMissing(PlayerIndex playerIndex)
        {
            GamePadState padState = GamePad.GetState(playerIndex);
            if (!padState.IsConnected)
            {
                return true;
            }

            return false;
        }
    }
}
