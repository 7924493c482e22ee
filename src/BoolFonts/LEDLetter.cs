namespace FractureHD.BoolFonts
{
    /// <summary>
    /// The data array is indexed as data[column, row], the way LEDMessageOverlay reads it.
    /// </summary>
    public class LEDLetter
    {
        /// <summary>
        /// Builds the letter from its rows of lights, top first; '#' is lit.
        /// </summary>
        public LEDLetter(string letter, string[] rows)
        {
            Letter = letter;
            width = rows[0].Length;
            height = rows.Length;
            data = new bool[width, height];
            for (int column = 0; column < width; column++)
                for (int row = 0; row < height; row++)
                    data[column, row] = rows[row][column] == '#';
        }

        /// <summary>
        /// Gets the Letter
        /// </summary>
        public string Letter;

        /// <summary>
        /// Gets the Data
        /// </summary>
        public bool[,] Data
        {
            get { return data; }
        }

        /// <summary>
        /// this[column,row]
        /// </summary>
        private readonly bool[,] data;

        /// <summary>
        /// Base Width
        /// </summary>
        private readonly int width;

        /// <summary>
        /// Base Height
        /// </summary>
        private readonly int height;
    }
}
