using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FractureHD.LED.Patterns
{
    /// <summary>
    /// Lights one diagonal per step, moving toward the bottom-right corner as column grows. Cells
    /// outside the grid are skipped.
    /// </summary>
    public class WipeNorthWestToSouthEast : Pattern
    {
        int column;


        /// <summary>
        /// Initializes a new instance of the WipeNorthWestToSouthEast class.
        /// </summary>
        public WipeNorthWestToSouthEast(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait,
            int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }
        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                // Column starts at 0. On step n, row i uses cell n - 1 - i, so the first step
                // lights nothing and cell (0, 0) lights on step 1.
                int cell = column;
                for (int i = 0; i < LEDs.GetLength(1); i++)
                {
                    cell--;
                    // The range checks allow diagonals that run off the grid edges, so the wipe
                    // can begin and end partly outside the grid.
                    if(i >= 0 && cell >= 0 && cell < LEDs.GetLength(0) && i < LEDs.GetLength(1) 
                        && LEDs[cell, i] != null)
                    {
                        LEDs[cell, i].SetLED(GetMicroPattern, LEDSpan,
                            Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    }
                    if(LEDs.GetLength(0) < LEDs.GetLength(1))
                    {
                        // Because cell decreases along the row loop, this and the check below can
                        // only be true on the first iteration of a step.
                        if(cell > LEDs.GetLength(1) * 2)
                        {
                            IsExpired = true;
                            return;
                        }
                    }
                    // On a grid at least as wide as tall, expiry happens only once a diagonal
                    // starts more than twice the width past column 0. On a 10x6 grid that is cell
                    // 21, several steps after the last visible diagonal.
                    else if(cell > LEDs.GetLength(0) * 2)
                    {
                        IsExpired = true;
                        return;
                    }
                }
                column++;
            }
            // Runs every frame, not only on step frames.
            NextMicroPattern();
        }
    }
}
