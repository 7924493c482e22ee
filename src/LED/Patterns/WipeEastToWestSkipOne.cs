/*
 * An LED pattern that lights every other column, from the last toward column 0, one column every
 * framesToWait frames. It expires once the column index drops below zero or when a lit column
 * contains a null LED.
 */
using System.Collections.Generic;

namespace FractureHD.LED.Patterns
{
    class WipeEastToWestSkipOne : Pattern
    {
        private int column;

        public WipeEastToWestSkipOne(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs,
            int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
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
                    if (column < 0)
                    {
                        IsExpired = true;
                        return;
                    }
                    if (LEDs[column, y] != null)
                    {
                        LEDs[column, y].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    }
                    else
                    {
                        // A null LED marks the pattern expired, but the rest of the column is
                        // still lit and the column still advances.
                        IsExpired = true;
                    }
                }
                // Steps by two. For example, width 10 lights 9, 7, 5, 3 and 1 and then expires at
                // −1, while width 9 lights 8, 6, 4, 2 and 0.
                column = column - 2;
            }
            NextMicroPattern();
        }
    }
}
