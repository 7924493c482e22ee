/*
 * Sweeps a diagonal band of LEDs across the grid. Every framesToWait updates, row i lights the
 * cell in column start + 1 + i, then the start moves one column left; the micro pattern advances
 * on every update, waiting ones included.
 */
namespace FractureHD.LED.Patterns
{
    using System.Collections.Generic;

    public class WipeNorthEastToSouthWest : Pattern
    {
        private int column;

        public WipeNorthEastToSouthWest(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
            : base(microPatterns, LEDs, framesToWait, LEDSpan, Shape)
        {
            // The start is the last column, so on the first step each row's column lies past the
            // grid and nothing lights; e.g. on a 10-column grid row 0 targets column 10.
            this.column = LEDs.GetLength(0) - 1;
        }

        public override void Update()
        {
            this.waited++;
            if (this.waited >= this.framesToWait)
            {
                this.waited = 0;
                int column = this.column;
                for (int i = 0; i < base.LEDs.GetLength(1); i++)
                {
                    column++;
                    if ((((0 <= i) && (0 <= column)) && ((column < base.LEDs.GetLength(0)) && (i < base.LEDs.GetLength(1)))) && (base.LEDs[column, i] != null))
                    {
                        base.LEDs[column, i].SetLED(this.GetMicroPattern, base.LEDSpan, base.Shape.TopTexturePos, base.Shape.BottomTexturePos, base.Shape.LeftTexturePos, base.Shape.RightTexturePos);
                    }
                    // The band is off-grid once its start is below minus the row count, whatever
                    // the grid's shape.
                    if (column < -base.LEDs.GetLength(1))
                    {
                        base.IsExpired = true;
                        return;
                    }
                }
                this.column--;
            }
            base.NextMicroPattern();
        }
    }
}
