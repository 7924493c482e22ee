namespace FractureHD.LED.Patterns
{
    /// <summary>
    /// Lights rings of the LED grid one step further in per update tick, from the edges toward the
    /// middle.
    /// </summary>
    class ZoomToCenter:Pattern
    {
        private int startingColumn = 0;
        private int startingRow = 0;

        public ZoomToCenter(System.Collections.Generic.List<LEDMicroPattern> microPatterns, FractureHD.LED.LEDLight[,] LEDs, int framesToWait, int LEDSpan, FractureHD.LED.LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // Negative start offsets delay the longer dimension so both axes reach the centre
            // together. Example: 10 by 6 gives startingRow -2.
            if (LEDs.GetLength(0) > LEDs.GetLength(1))
            {
                startingRow -= (LEDs.GetLength(0) - LEDs.GetLength(1)) / 2;
            }
            else if (LEDs.GetLength(0) < LEDs.GetLength(1))
            {
                startingColumn -= (LEDs.GetLength(1) - LEDs.GetLength(0)) / 2;
            }
            else
            {
                // Equal dimensions give a difference of zero, so the row start stays 0.
                startingRow -= (LEDs.GetLength(0) - LEDs.GetLength(1)) / 2;
            }
        }

        /// <summary>
        /// Lights #0 LED, then  top row 0-1, bottom row 0-1, left column row0-1, right column 0-1: then
        ///    top row 0-2, bottom row 0-2, left column 0-2, right column 0-2, etc.
        /// </summary>
        public override void Update()
        {
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                // Expires only once both counters pass their grid bounds.
                if (startingColumn >= LEDs.GetLength(0) && startingRow >= LEDs.GetLength(1))
                {
                    IsExpired = true;
                    return;
                }

                // GetLength(0) is used as the column count and GetLength(1) as the row count.
                for (int column = 0; column < LEDs.GetLength(0); column++)
                {
                    for (int row = 0; row < LEDs.GetLength(1); row++)
                    {
                        // Cells the grid leaves empty are skipped, as in the other patterns.
                        if (LEDs[column, row] == null)
                            continue;
                        // A column matches the left edge or its mirror at the last index minus
                        // startingColumn. With startingColumn 0 both outer columns light.
                        if (column == startingColumn || column == LEDs.GetLength(0) - 1 - startingColumn)
                        {
                            if (row >= startingRow && row <= LEDs.GetLength(1) - 1 - startingRow)
                                // ^-- this if statment goes top then bottom
                                LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                            else if (row <= startingRow && row >= LEDs.GetLength(1) - 1 - startingRow)
                                // ^-- this if statment goes bottom to top
                                LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                        }
                        else if (row == startingRow || row == LEDs.GetLength(1) - 1 - startingRow)
                        {
                            // Same mirrored test for rows, lighting the horizontal span of the
                            // current ring.
                            if (column >= startingColumn && column <= LEDs.GetLength(0) - 1 - startingColumn)
                                // ^-- this if statment goes right and then left
                                LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                            else if (column <= startingColumn && column >= LEDs.GetLength(0) - 1 - startingColumn)
                                // ^-- this if statment goes left and then right
                                LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                        }
                    }
                }

                // Both counters advance together, so each tick shrinks the ring by one on every
                // side.
                startingColumn++;
                startingRow++;
            }

            // Micro patterns advance every frame, not only on the ticks that light LEDs.
            NextMicroPattern();
        }
    }
}
