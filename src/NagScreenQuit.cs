/*
 * A trial-mode quit screen. Once the background fade finishes it polls each player's pad: B exits
 * the game, and A starts a purchase for that player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace FractureHD
{
    public class NagScreenQuit : NagScreen
    {
        public NagScreenQuit(GameSystem gameSystem, IGameScreen nextGameScreen)
            : base(gameSystem, nextGameScreen)
        {
        }

        public override void Update(GameTime gameTime)
        {
            _background.Update();

            // Outside trial mode the screen expires with true, but the method does not return, so
            // input is still polled later in the same frame.
            if (!Guide.IsTrialMode)
            {
                Expire(true);
            }

            // Input is ignored until the fade completes. Players are checked in index order and
            // the first press returns, so a lower index and B over A take precedence.
            if (_background.IsFadeComplete)
            {
                for (int x = 0; x < _playerMonitors.Length; x++)
                {
                    _playerMonitors[x].Update();
                    GamePadButtons buttonStates = _playerMonitors[x].currentState.Buttons;

                    if (buttonStates.B == ButtonState.Pressed)
                    {
                        gameSystem.Exit();
                        Expire(false);
                        return;
                    }
                    if (_playerMonitors[x].currentState.Buttons.A == ButtonState.Pressed)
                    {
                        NagScreen.TryPurchase(_playerMonitors[x].playerIndex);
                        return;
                    }
                }
            }
        }
    }
}
