/*
 * Wipes a pattern across the LED grid from the rightmost column to the leftmost, filling one whole
 * column every framesToWait updates.
 */
using System.Collections.Generic;

namespace FractureHD.LED.Patterns
{
    public class WipeEastToWest : Pattern
    {
        int column;

        public WipeEastToWest(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
           
            // Starts at the last column index, the east edge.
            column = LEDs.GetLength(0) - 1;
       
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                
                    for (int row = 0; row < LEDs.GetLength(1); row++)
                    {
                        // After every column has been filled, the next fill step marks the pattern
                        // expired.
                        if (column < 0)
                        {
                            IsExpired = true;
                            return;
                        }
                        if (LEDs[column, row] != null)
                        {
                            LEDs[column, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                        }
                        else
                        {
                            // A missing light also expires the pattern, but the rest of the column
                            // is still processed.
                            IsExpired = true;
                        }
                    }
                    column--;
                
            }
            // The micro pattern moves on with every update, not only on updates that fill a
            // column.
            NextMicroPattern();
        }

      

    }
}
