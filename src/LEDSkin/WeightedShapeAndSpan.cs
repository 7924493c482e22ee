/*
 * Immutable record pairing an LED shape and span with an integer weight. All three are set once in
 * the constructor and have private setters.
 */
using FractureHD.LED;

namespace FractureHD.LEDSkin
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using LED;

    public class WeightedShapeAndSpan : WeightedItem
    {
        public LEDShape Shape { get; private set; }
        public int LEDSpan { get; private set; }
        public int Weight { get; private set; }

        public WeightedShapeAndSpan(LEDShape Shape, int LEDSpan, int Weight)
        {
            this.Shape = Shape;
            this.LEDSpan = LEDSpan;
            this.Weight = Weight;
        }
    }
}
