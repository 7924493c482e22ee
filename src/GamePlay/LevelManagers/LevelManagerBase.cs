namespace FractureHD.GamePlay.LevelManagers
{
    /// <summary>
    /// base class to all concrete level managers
    /// </summary>
    public abstract class LevelManagerBase
    {
        /// <summary>
        /// This is the fall speed with zero hexagons cleared. Concrete managers add to it as the
        /// count grows.
        /// </summary>
        protected const float baseFallSpeed = 2.8666666f;

        /// <summary>
        /// determines the fall speed included the players increasing level
        /// </summary>
        /// <param name="hexagonsCleared">the number of hexagons cleared</param>
        /// <returns>the new fall speed</returns>
        public abstract float FallSpeed(int hexagonsCleared);

        /// <summary>
        /// determines the level the player is in
        /// </summary>
        /// <param name="hexagonsCleared">the number of hexagone cleared</param>
        /// <returns>the level the player is at</returns>
        public abstract int Level(int hexagonsCleared);

        /// <summary>
        /// The constructor is protected, so only derived managers can create an instance.
        /// </summary>
        protected LevelManagerBase()
        {
        }
    }
}
