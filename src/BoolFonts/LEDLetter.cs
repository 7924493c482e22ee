namespace FractureHD.BoolFonts
{
    /// <summary>
    /// The data array is indexed as data[row, column].
    /// </summary>
    public class LEDLetter
    {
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
        /// this[row,column]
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
