/*
 * A lazily created singleton whose private constructor fills a static map from each LED shape to
 * an LEDShape built from four fractions. Callers reach the map through Instance.Shapes.
 */
using System.Collections.Generic;

namespace FractureHD.LED
{
    public class LEDShapeDictionary
    {
        /// <summary>
        /// Static, but assigned only in the private constructor, so it is null until Instance is
        /// first read.
        /// </summary>
        private static Dictionary<LEDShape.Shape, LEDShape> shapes;
        private static LEDShapeDictionary instance;

        private static readonly object sync = new object();

        public static LEDShapeDictionary Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (sync)
                    {
                        if (instance == null)
                        {
                            instance = new LEDShapeDictionary();
                        }
                    }
                }

                return instance;
            }
        }

        private LEDShapeDictionary()
        {
            shapes = new Dictionary<LEDShape.Shape, LEDShape>();
            // The sixteen entries split 0 to 1 into quarters twice. The first pair of values steps
            // by family (diamond, square, bar, circle) and the second pair by size (large, medium,
            // small, multi).
            shapes.Add(LEDShape.Shape.DiamondLarge, new LEDShape(0.00f, 0.25f, 0.00f, 0.25f));
            shapes.Add(LEDShape.Shape.DiamondMedium, new LEDShape(0.00f, 0.25f, 0.25f, 0.50f));
            shapes.Add(LEDShape.Shape.DiamondSmall, new LEDShape(0.00f, 0.25f, 0.50f, 0.75f));
            shapes.Add(LEDShape.Shape.DiamondMulti, new LEDShape(0.00f, 0.25f, 0.75f, 1.00f));
            shapes.Add(LEDShape.Shape.SquareLarge, new LEDShape(0.25f, 0.50f, 0.00f, 0.25f));
            shapes.Add(LEDShape.Shape.SquareMedium, new LEDShape(0.25f, 0.50f, 0.25f, 0.50f));
            shapes.Add(LEDShape.Shape.SquareSmall, new LEDShape(0.25f, 0.50f, 0.50f, 0.75f));
            shapes.Add(LEDShape.Shape.SquareMulti, new LEDShape(0.25f, 0.50f, 0.75f, 1.00f));
            shapes.Add(LEDShape.Shape.BarLarge, new LEDShape(0.50f, 0.75f, 0.00f, 0.25f));
            shapes.Add(LEDShape.Shape.BarMedium, new LEDShape(0.50f, 0.75f, 0.25f, 0.50f));
            shapes.Add(LEDShape.Shape.BarSmall, new LEDShape(0.50f, 0.75f, 0.50f, 0.75f));
            shapes.Add(LEDShape.Shape.BarMulti, new LEDShape(0.50f, 0.75f, 0.75f, 1.00f));
            shapes.Add(LEDShape.Shape.CircleLarge, new LEDShape(0.75f, 1.00f, 0.00f, 0.25f));
            shapes.Add(LEDShape.Shape.CircleMedium, new LEDShape(0.75f, 1.00f, 0.25f, 0.50f));
            shapes.Add(LEDShape.Shape.CircleSmall, new LEDShape(0.75f, 1.00f, 0.50f, 0.75f));
            shapes.Add(LEDShape.Shape.CircleMulti, new LEDShape(0.75f, 1.00f, 0.75f, 1.00f));
        }

        /// <summary>
        /// Returns the shared dictionary itself rather than a copy.
        /// </summary>
        public Dictionary<LEDShape.Shape, LEDShape> Shapes
        {
            get { return shapes; }
        }
    }
}
