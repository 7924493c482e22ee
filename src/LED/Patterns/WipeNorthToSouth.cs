/*
 * Two LED wipe patterns that light a grid row by row from the top. Each Update counts a frame, and
 * every framesToWait frames the lights in one row, across all columns, are set from the current
 * micro pattern. WipeNorthToSouth advances one row at a time and the SkipOne variant two. Both
 * advance the micro pattern on every Update and expire once the row index passes the grid's
 * height.
 */
namespace FractureHD.LED.Patterns
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;

    internal class WipeNorthToSouthSkipOne : Pattern
    {
        private int row;

        public WipeNorthToSouthSkipOne(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }

        public override void Update()
        {
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                // LEDs is indexed [column, row]: dimension 0 holds the columns and dimension 1 the
                // rows.
                for (int column = 0; column < LEDs.GetLength(0); column++)
                {
                    if (row >= LEDs.GetLength(1))
                    {
                        IsExpired = true;
                        return;
                    }

                    // A missing light marks the pattern expired, but the rest of the row is still
                    // lit.
                    if (LEDs[column, row] != null)
                        LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    else
                        IsExpired = true;
                }

                // Only even rows are lit: with 5 rows, rows 0, 2 and 4 light up, then the next
                // step finds row 6 and expires.
                row += 2;
            }

            NextMicroPattern();
        }
    }

    public class WipeNorthToSouth : Pattern
    {
        private int row;

        public WipeNorthToSouth(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }

        public override void Update()
        {
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                for (int column = 0; column < LEDs.GetLength(0); column++)
                {
                    if (row >= LEDs.GetLength(1))
                    {
                        IsExpired = true;
                        return;
                    }

                    if (LEDs[column, row] != null)
                        LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    else
                        IsExpired = true;
                }

                row++;
            }

            NextMicroPattern();
        }
    }
}
