/*
 * Lights an arrow-shaped front of LEDs that moves one column along the grid's first dimension
 * every framesToWait frames, then marks the pattern expired. Each step lights one LED per index of
 * the second dimension, offset so the middle indices lead. The micro pattern advances on every
 * Update call, not only on steps.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.LED.Patterns
{
    public class ArrowWipeEastToWest : Pattern
    {
        private int column;
        private readonly int arrowTipPosition;

        public ArrowWipeEastToWest(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // Starting the column at minus the tip offset makes the arrow enter from outside the
            // grid. With 5 rows the tip is 3 and the per-row offsets are 0,1,2,3,1, so the first
            // step lights only row 3 at column 0.
            arrowTipPosition = (int)Math.Ceiling((double)LEDs.GetLength(1) / 2);
            column = -arrowTipPosition;
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;
                if (column >= LEDs.GetLength(0))
                {
                    IsExpired = true;
                    return;
                }
                else
                {
                    for (int x = 0; x < LEDs.GetLength(1); x++)
                    {
                        int positionChecked;
                        if (x <= arrowTipPosition)
                            positionChecked = column + x;
                        else
                            positionChecked = column + LEDs.GetLength(1) - x;
                        if (positionChecked >= 0 && positionChecked < LEDs.GetLength(0) && LEDs[positionChecked,x] != null)
                            LEDs[positionChecked, x].SetLED(GetMicroPattern, LEDSpan, Shape.TopTexturePos,
                                 Shape.BottomTexturePos,
                                 Shape.LeftTexturePos,
                                 Shape.RightTexturePos);
                    }
                    column++;
                }
            }
            NextMicroPattern();
        }
    }
}
