/*
 * Lights the LED grid one row per step, giving every LED in the row the current micro pattern. It
 * starts from the row with the highest second index and moves down to row 0. A step happens once
 * framesToWait frames have passed, and the pattern expires when the row goes below 0 or a step
 * meets a null LED.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FractureHD.LED.Patterns
{
    public class WipeSouthToNorth : Pattern
    {
        int row;

        /// <summary>
        /// Initializes a new instance of the WipeSouthToNorth class.
        /// </summary>
        public WipeSouthToNorth(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait,
            int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // Starts at the last row; a grid with no rows gives -1, so the first step expires at
            // once.
            row = LEDs.GetLength(1)-1;
        }
        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                for (int i = 0; i < LEDs.GetLength(0); i++)
                {
                    if (row < 0)
                    {
                        IsExpired = true;
                        return;
                    }
                    if (LEDs[i, row] != null)
                        LEDs[i, row].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    else
                        IsExpired = true;
                }
                row--;
            }
            NextMicroPattern();
        }

    }
}
