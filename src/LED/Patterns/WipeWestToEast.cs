/*
 * Two LED wipe patterns that sweep a grid column by column from the left edge. Every framesToWait
 * Updates, each light in the current column is set from the current micro pattern. WipeWestToEast
 * then moves one column right and the SkipOne variant two. The micro pattern advances on every
 * Update, and the pattern expires once the column index passes the grid's width.
 */
namespace FractureHD.LED.Patterns
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Patterns;

    internal class WipeWestToEastSkipOne : Pattern
    {
        private int column;

        public WipeWestToEastSkipOne(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }

        public override void Update()
        {
            // With a framesToWait of 3, a column is lit every third Update; values of 1 or less
            // light one column on each Update.
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                for (int row = 0; row < LEDs.GetLength(1); row++)
                {
                    if (column >= LEDs.GetLength(0))
                    {
                        IsExpired = true;
                        return;
                    }

                    // A null light sets IsExpired, yet the loop keeps lighting the rest of the
                    // column.
                    if (LEDs[column, row] != null)
                        LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    else
                        IsExpired = true;
                }

                // Odd columns are skipped: a 6-column grid lights columns 0, 2 and 4 and expires
                // at 6.
                column += 2;
            }

            NextMicroPattern();
        }
    }

    public class WipeWestToEast : Pattern
    {
        private int column;

        public WipeWestToEast(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }

        public override void Update()
        {
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                for (int row = 0; row < LEDs.GetLength(1); row++)
                {
                    if (column >= LEDs.GetLength(0))
                    {
                        IsExpired = true;
                        return;
                    }

                    if (LEDs[column, row] != null)
                        LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    else
                        IsExpired = true;
                }

                column++;
            }

            NextMicroPattern();
        }
    }
}
