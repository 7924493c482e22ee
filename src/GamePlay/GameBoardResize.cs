namespace FractureHD.GamePlay
{
    /// <summary>
    /// a structure that describes instructions for resizing the game board
    /// </summary>
    public struct GameBoardResize
    {
        /// <summary>
        /// amount to reduce size by
        /// </summary>
        public int ColumnsDisabledLeft { get; set; }

        /// <summary>
        /// amount to reduce size by
        /// </summary>
        public int ColumnsDisabledRight { get; set; }

        /// <summary>
        /// a constructor for a game resize declaration
        /// </summary>
        /// <param name="columnsDisabledLeft">the columns to disable on the left</param>
        /// <param name="columnsDisabledRight">the columns to disable on the right</param>
        public GameBoardResize(int columnsDisabledLeft, int columnsDisabledRight)
            : this()
        {
            // The constructor chains to this() because a struct's auto-properties can only be set
            // once the whole struct is assigned. Both counts are stored as given, with no range or
            // sign check.
            this.ColumnsDisabledLeft = columnsDisabledLeft;
            this.ColumnsDisabledRight = columnsDisabledRight;
        }
    }
}
