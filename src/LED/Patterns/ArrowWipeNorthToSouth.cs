/*
 * Runs the same arrow wipe with the axes swapped. The front moves one step along the grid's second
 * dimension every framesToWait frames and lights one LED per index of the first dimension. The
 * pattern expires once it passes the last position, and the micro pattern still advances on every
 * Update call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.LED.Patterns
{
    public class ArrowWipeNorthToSouth : Pattern
    {
        private int row;
        private readonly int arrowTipPosition;

        public ArrowWipeNorthToSouth(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // The tip is half the first dimension rounded up, so a width of 6 gives 3 and offsets
            // 0,1,2,3,2,1 across x. Starting row at -3 means the first step lights only x = 3 at
            // row 0.
            arrowTipPosition = (int)Math.Ceiling((double)LEDs.GetLength(0) / 2);
            row = -arrowTipPosition;
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                if (row >= LEDs.GetLength(1))
                {
                    IsExpired = true;
                    return;
                }
                else
                {
                    for (int x = 0; x < LEDs.GetLength(0); x++)
                    {
                        int positionChecked;
                        if (x <= arrowTipPosition)
                            positionChecked = row + x;
                        else
                            positionChecked = row + LEDs.GetLength(0) - x;
                        if (positionChecked >= 0 && positionChecked < LEDs.GetLength(1) && LEDs[x, positionChecked] != null)
                            LEDs[x, positionChecked].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos,
                                 Shape.BottomTexturePos,
                                 Shape.LeftTexturePos,
                                 Shape.RightTexturePos);
                    }
                    row++;
                }
            }
            NextMicroPattern();
        }
    }
}
