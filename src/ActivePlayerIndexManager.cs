/*
 * Rotates control among the added controllers in a turn-based multiplayer game: each player takes
 * three turns, the next controller is vibrated after the second turn, and the active ordinal
 * advances after the third, wrapping to the first. Players rotate in the order they were added,
 * and with one or no players nothing is counted.
 */
namespace FractureHD
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;

    public sealed class ActivePlayerIndexManager
    {
        private const int TurnsPerPlayerCooperative = 3;
        /// <summary>
        /// Turns completed by the current active player, 0 to 2 between calls, reset to 0 when
        /// control passes on.
        /// </summary>
        private int Turns;
        private readonly List<PlayerIndex> playerIndexes;
        private int activePlayerIndexOrdinal;
        private readonly GameSystem gameSystem;

        public int ActivePlayerIndexOrdinal
        {
            get { return activePlayerIndexOrdinal; }
        }

        public ActivePlayerIndexManager(GameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
            playerIndexes = new List<PlayerIndex>();
        }

        public void AddPlayerIndex(PlayerIndex playerIndex)
        {
            // Duplicates are ignored, so each controller appears once in the rotation.
            if (!playerIndexes.Contains(playerIndex))
                playerIndexes.Add(playerIndex);
        }

        public void NotifyTurnComplete()
        {
            if (playerIndexes.Count <= 1)
                return;

            Turns++;

            // Example with three players and ordinal 2 active: the second turn buzzes ordinal 0
            // after the wrap, and the third turn makes ordinal 0 active.
            if (Turns == 2)
            {
                int playerToBuzzOrdinal = activePlayerIndexOrdinal + 1;
                if (playerToBuzzOrdinal > playerIndexes.Count - 1)
                    playerToBuzzOrdinal = 0;

                gameSystem.VibrationManagerInstance.BuzzPlayer(playerIndexes[playerToBuzzOrdinal]);
            }

            if (Turns == 3)
            {
                activePlayerIndexOrdinal++;
                if (activePlayerIndexOrdinal > playerIndexes.Count - 1)
                    activePlayerIndexOrdinal = 0;

                Turns = 0;
            }
        }

        public PlayerIndex ActivePlayerIndex
        {
            // Needs at least one added player, otherwise the list indexer throws.
            get { return playerIndexes[activePlayerIndexOrdinal]; }
        }

        public PlayerIndex NextActivePlayerIndex
        {
            get
            {
                int nextPlayerIndexOrdinal = activePlayerIndexOrdinal + 1;
                if (nextPlayerIndexOrdinal > playerIndexes.Count - 1)
                    nextPlayerIndexOrdinal = 0;

                return playerIndexes[nextPlayerIndexOrdinal];
            }
        }

        public int TurnsRemaining
        {
            // Counts down 3, 2, 1 as turns complete, and stays 3 when fewer than two players were
            // added.
            get { return TurnsPerPlayerCooperative - Turns; }
        }
    }
}
