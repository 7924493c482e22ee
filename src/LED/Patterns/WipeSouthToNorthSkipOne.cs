/*
 * Lights every other row of the LED grid, starting at the bottom and moving upward one row per
 * step. A step is taken each time the wait counter reaches framesToWait, while the micro-pattern
 * advances every frame regardless.
 */
using System.Collections.Generic;
using FractureHD.LED;

namespace FractureHD.LED.Patterns
{
    class WipeSouthToNorthSkipOne : Pattern
    {        
        private int row;

        public WipeSouthToNorthSkipOne(List<LEDMicroPattern> microPatterns,
            LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {            
            row = LEDs.GetLength(1) - 1;
        }

        public override void Update()
        {
            waited++;

            if (waited >= framesToWait)
            {
                waited = 0;

                for (int i = 0; i < LEDs.GetLength(0); i++)
                {
                    // Expiry is only noticed on the step after the last row. With 7 rows, rows 6,
                    // 4, 2 and 0 light, then row -2 ends the pattern.
                    if (row < 0)
                    {
                        IsExpired = true;
                        return;
                    }

                    if (LEDs[i, row] != null)
                    {
                        LEDs[i, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    }
                    else
                        IsExpired = true;
                }

                row-=2;
            }

            NextMicroPattern();            
        }
    }
}
