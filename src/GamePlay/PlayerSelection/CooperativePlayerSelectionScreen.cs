/*
 * Player selection screen for a cooperative game. It places four selection modules across the
 * screen and runs a short countdown that starts the game once enough players confirm. One
 * constructor binds the first module to the initiating controller. The other rebuilds the modules
 * from a previous cooperative game's players and avatars. The TryToStartGame override drives the
 * countdown state held in hasCountDownStarted and CountDownStarted until StartCooperativeGame
 * passes the confirmed players to the game system and expires the screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay.PlayerSelection
{
    public sealed class CooperativePlayerSelectionScreen : PlayerSelectionScreenBase
    {
        /// <summary>
        /// The game starts only after the players have stayed confirmed for one and a half seconds.
        /// </summary>
        private static readonly TimeSpan TimeToCountDown = new TimeSpan(0, 0, 0, 1, 500);

        private bool hasCountDownStarted;
        private DateTime CountDownStarted;
        private readonly List<Microsoft.Xna.Framework.PlayerIndex> players;
        private readonly Dictionary<Microsoft.Xna.Framework.PlayerIndex, Microsoft.Xna.Framework.GamerServices.AvatarDescription> avatars;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gameSystem">reference to gameSystem</param>
        /// <param name="initiatingPlayerIndex">player id of the initiating controller</param>
        public CooperativePlayerSelectionScreen(GameSystem gameSystem, PlayerIndex? initiatingPlayerIndex)
            : base(gameSystem, initiatingPlayerIndex)
        {
            SetupSelectionModules();
        }

        /// <summary>
        /// Passes a null initiating player to the base, so SetupSelectionModules takes the branch
        /// that rebuilds from players. The fields are set before that call because the setup reads
        /// them.
        /// </summary>
        public CooperativePlayerSelectionScreen(GameSystem gameSystem, 
                                                List<PlayerIndex> players,  
                                                Dictionary<PlayerIndex, Microsoft.Xna.Framework.GamerServices.AvatarDescription> avatars, 
                                                GamePlay.Modes.Cooperative previousGame)
            : base(gameSystem, null)
        {
            this.previousGame = previousGame;
            this.players = players;
            this.avatars = avatars;
            SetupSelectionModules();
        }

        protected override void DrawTitle(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.Cooperative != null)
            {
                spriteBatch.Draw(TextureLibrary.Cooperative, 
                                 new Rectangle(180, 42, 1574, 220),
                                 Color.White);
            }
        }

        /// <summary> Setups the modules that will be the main function of this screen. </summary>
        protected override void SetupSelectionModules()
        {
            if (initiatingPlayerIndex.HasValue)
            {
                selectionModules = new List<PlayerSelectionModule>();
                // Module x positions step by 396 pixels from 192, all at y 260, and only the first
                // module is bound to a controller.
                selectionModules.Add(new PlayerSelectionModule(gameSystem, 192, 260, initiatingPlayerIndex.Value, false));
                selectionModules.Add(new PlayerSelectionModule(gameSystem, 588, 260, false));
                selectionModules.Add(new PlayerSelectionModule(gameSystem, 984, 260, false));
                selectionModules.Add(new PlayerSelectionModule(gameSystem, 1380, 260, false));
            }
            else
            {
                if (players != null)
                {
                    selectionModules = new List<PlayerSelectionModule>();
                    selectionModules.Add(new PlayerSelectionModule(gameSystem, 192, 260, false));
                    selectionModules.Add(new PlayerSelectionModule(gameSystem, 588, 260, false));
                    selectionModules.Add(new PlayerSelectionModule(gameSystem, 984, 260, false));
                    selectionModules.Add(new PlayerSelectionModule(gameSystem, 1380, 260, false));

                    int index = 0;
                    foreach (PlayerIndex player in players)
                    {
                        // The i-th previous player replaces the i-th placeholder at x = 192 +
                        // 396*i, so the third player lands at 984, and gets their previous avatar.
                        // The avatars dictionary must hold every listed player, and at most four
                        // players fit, since only four modules exist.
                        selectionModules[index] = new PlayerSelectionModule(gameSystem, 192 + 396 * index, 260, player, avatars[player], false);
                        index++;
                    }
                }
                else
                {
                    // Reached when there is neither an initiating controller nor a previous player
                    // list.
                    throw new Exception("Invalid Data for SetupSelectionModules in battle");
                }
            }
        }

        protected override void TryToStartGame()
        {
            TryToStartCooperativeGame();
        }

        private void TryToStartCooperativeGame()
        {
            //If fewer than two players confirmed, then wait to start game
            var howManyConfirmed = HowManyPlayersConfirmed();
            var howManyPending = HowManyPlayersPendingConfirmed();
            //Cancel if there are not enough players to start the game or if someone is pending for an avatar
            //Because they have to wait until they press "analog" button again to confirm
            //their selection
            if (howManyConfirmed < 2 || howManyPending > 0)
            {
                ClearGameCountDown();
                return;
            }
            if (howManyConfirmed >= 2 && howManyPending == 0 && !hasCountDownStarted)
            {
                StartGameCountDown();
                return;
            }
            // The game starts on the first call made after the countdown has run longer than
            // TimeToCountDown. Calls before that do nothing.
            if (howManyConfirmed >= 2 && howManyPending == 0 && hasCountDownStarted && DateTime.Now - CountDownStarted > TimeToCountDown)
            {
                StartCooperativeGame();
                return;
            }
        }

        private void StartCooperativeGame()
        {
            AbandonPreviousGame();

            var playerIndicies = new List<PlayerIndex>();
            var avatarDescriptions = new Dictionary<PlayerIndex, Microsoft.Xna.Framework.GamerServices.AvatarDescription>();
            foreach (PlayerSelectionModule selectionModule in selectionModules)
            {
                if (selectionModule.HasConfirmedStart)
                {
                    // A controller confirmed in more than one module is counted once and keeps the
                    // avatar from its first module. Without this check, Add would throw on the
                    // duplicate key.
                    if (!playerIndicies.Contains(selectionModule.PlayerIndex))
                    {
                        playerIndicies.Add(selectionModule.PlayerIndex);
                        avatarDescriptions.Add(selectionModule.PlayerIndex, selectionModule.AvatarDescription);
                    }
                }
            }
            if (playerIndicies.Count >= 2)
            {
                gameSystem.StartGameCooperative(playerIndicies, avatarDescriptions);
            }
            // The screen expires even when fewer than two distinct players were found, and in that
            // case no game starts.
            isExpired = true;
        }

        private void StartGameCountDown()
        {
            hasCountDownStarted = true;
            CountDownStarted = DateTime.Now;
        }

        private void ClearGameCountDown()
        {
            hasCountDownStarted = false;
        }
    }
}
