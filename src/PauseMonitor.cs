/*
 * Pushes a pause screen onto the game's screen stack when play should stop. It checks the system
 * Guide overlay, then each listed player's controller. It holds no state between calls and adds at
 * most one screen per Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using FractureHD.GamePlay.Modes;

namespace FractureHD
{
    public sealed class PauseMonitor
    {
        private readonly GameSystem _gameSystem;
        private readonly List<PlayerIndex> _players;
        private readonly GamePlayBase _game;

        public PauseMonitor(GameSystem gameSystem, List<PlayerIndex> players, GamePlayBase game)
        {
            _gameSystem = gameSystem;
            _players = players;
            _game = game;
        }

        public void Update()
        {
            if (Guide.IsVisible)
            {
                AddPauseScreen();
                return;
            }

            // A player counts as asking for a pause if Start or Back is pressed or the controller
            // is disconnected. The first player who does ends the loop, so later players are not
            // checked.
            foreach (var player in _players)
            {
                var gamePadState = GamePad.GetState(player);
                var buttons = gamePadState.Buttons;
                bool isPauseRequested = buttons.Start == ButtonState.Pressed;

                if (!isPauseRequested)
                {
                    isPauseRequested = !gamePadState.IsConnected || buttons.Back == ButtonState.Pressed;

                    if (isPauseRequested)
                    {
                        AddPauseScreen();
                        break;
                    }
                }
                else
                {
                    AddPauseScreen();
                    break;
                }
            }
        }

        /// <summary>
        /// Each pause screen receives the same players and game, so the screen it opens acts on the
        /// session being monitored.
        /// </summary>
        private void AddPauseScreen()
        {
            _gameSystem.GameScreenManagerInstance.AddGameScreen(new PauseScreen(_gameSystem, _players, _game));
        }
    }
}
