/*
 * Sweeps a chevron-shaped front across the LED grid, from beyond its highest column index toward
 * column 0. It moves one step every framesToWait updates and marks itself expired once the whole
 * shape has left the grid.
 */
using System;
using System.Collections.Generic;

namespace FractureHD.LED.Patterns
{
    public class ArrowWipeWestToEast : Pattern
    {
        private int column;
        private readonly int arrowTipPosition;

        public ArrowWipeWestToEast(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // For a grid 7 rows high, the tip is 4. The start column is the width plus the tip, so
            // the whole shape begins off the grid.
            arrowTipPosition = (int)Math.Ceiling((double)LEDs.GetLength(1) / 2);
            column = LEDs.GetLength(0) + arrowTipPosition;
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                // The shape expires only after column passes -tip, once the row that trails by the
                // full tip has also left column 0.
                if (column < -arrowTipPosition)
                {
                    IsExpired = true;
                    return;
                }

                for (int y = 0; y < LEDs.GetLength(1); y++)
                {
                    int posX;
                    // The first and last rows lead; offsets grow toward the middle. With 7 rows
                    // the offsets for rows 0–6 are 0,1,2,3,4,2,1.
                    if (y <= arrowTipPosition)
                    {
                        posX = column - y;
                    }
                    else
                    {
                        posX = column - (LEDs.GetLength(1) - y);
                    }
                    if (posX >= 0 && posX < LEDs.GetLength(0) && LEDs[posX, y] != null)
                        LEDs[posX, y].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                }

                column--;
            }

            // Runs on every update, including the frames spent waiting.
            NextMicroPattern();
        }
    }
}
