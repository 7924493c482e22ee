/*
 * Sweeps an arrow-shaped band across the LED grid toward index 0 of its second dimension, one step
 * every framesToWait frames. Each column lights the cell at row minus its distance from an edge,
 * so middle columns lead and edge columns trail, forming the point.
 */
namespace FractureHD.LED.Patterns
{
    using System.Collections.Generic;

    public class ArrowWipeSouthToNorth : Pattern
    {
        private int row;

        private readonly int arrowTipPosition;

        public ArrowWipeSouthToNorth(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            :
                base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
           // For 5 columns the tip is ceil(2.5) = 3. With 8 rows, row starts at 11, so column 0
           // starts at offset 11 and column 3 at 8, all off the grid until the band moves in.
           arrowTipPosition = (int)System.Math.Ceiling((double)LEDs.GetLength(0) / 2f);

            row = LEDs.GetLength(1) + arrowTipPosition;
        }

        public override void Update()
        {
            waited++;
            if (waited >= framesToWait)
            {
                waited = 0;

                //Check if the pattern has ended
                if (row < -arrowTipPosition)
                {
                    // The pattern expires only once row is below minus the tip, so the trailing
                    // edge columns have also left the grid.
                    IsExpired = true;
                    return;
                }

                for (int i = 0; i < LEDs.GetLength(0); i++)
                {
                    int offset;
                    if (i <= arrowTipPosition)
                    {
                        offset = row - i;
                    }
                    else
                    {
                        offset = row - (LEDs.GetLength(0) - i);
                    }

                    if (offset >= 0 && offset < LEDs.GetLength(1))
                    {
                        if (LEDs[i, offset] != null)
                        {
                            LEDs[i, offset].SetLED(GetMicroPattern, LEDSpan,
                                    Shape.TopTexturePos, Shape.BottomTexturePos, Shape.LeftTexturePos, Shape.RightTexturePos);   
                        }
                    }
                }
                row--;
            }
            // The micro pattern advances every frame, not only on steps.
            NextMicroPattern();
        }
    }
}
