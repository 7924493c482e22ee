/*
 * An LED pattern that wipes columns in opposite directions on alternate rows. Even rows are lit
 * from the last column toward column 0, and odd rows from column 0 toward the last. It moves one
 * column every framesToWait frames and expires after every column has been lit. NextMicroPattern
 * advances every frame until then.
 */
using System.Collections.Generic;

namespace FractureHD.LED.Patterns
{
    class CrossWipeHorizontal : Pattern
    {
        private int column;

        public CrossWipeHorizontal(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs,
            int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // The wipe starts at the last column and counts down to 0.
            column = LEDs.GetLength(0) - 1;
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                for (int y = 0; y < LEDs.GetLength(1); y++) // Height of board
                {
                    // Expiry is noticed on the step after column 0, and returning here also skips
                    // NextMicroPattern for that frame.
                    if (column < 0)
                    {
                        IsExpired = true;
                        return;
                    }

                    if (y % 2 == 0)
                    {
                        if (LEDs[column, y] != null)
                        {
                            LEDs[column, y].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                        }
                    }
                    else
                    {
                        // The mirrored column: with width 10, column 9 lights index 0 on odd rows
                        // and column 0 lights index 9.
                        if (LEDs[(LEDs.GetLength(0) - 1) - column, y] != null)
                        {
                            LEDs[(LEDs.GetLength(0) - 1) - column, y].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                        }
                    }
                }
                column--;
            }
            NextMicroPattern();
        }
    }
}
