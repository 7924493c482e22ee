/*
 * Each step lights one row index in every column: even columns count up from 0 and odd columns
 * count down from the last index. Neighbouring columns therefore sweep in opposite directions. The
 * pattern expires once row reaches the grid's height.
 */
namespace FractureHD.LED.Patterns
{
    using System.Collections.Generic;

    class CrossWipeVerticle : Pattern
    {
        private int row;

        public CrossWipeVerticle(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            :
                base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;

                for (int i = 0; i < LEDs.GetLength(0); i++)
                {
                    if (row >= LEDs.GetLength(1))
                    {
                        IsExpired = true;
                        return;
                    }

                    if (i % 2 == 0)
                    {
                        // Null cells are skipped, leaving gaps in the wipe.
                        if (LEDs[i, row] != null)
                        LEDs[i, row].SetLED(GetMicroPattern, LEDSpan,
                            Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    }
                    else
                    {
                        // This is the mirrored index. With 6 rows, row 2 lights index 2 in even
                        // columns and index 3 in odd ones.
                        if (LEDs[i, (LEDs.GetLength(1) - 1) - row] != null)
                        LEDs[i, (LEDs.GetLength(1)-1) - row].SetLED(GetMicroPattern, LEDSpan,
                            Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);
                    }

                    
                }
                row++;
            }         
            NextMicroPattern();
        }
    }
}
