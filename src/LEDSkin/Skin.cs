/*
 * A named LED theme that hands out random settings. Each pick draws from weighted lists of
 * micro-patterns and shape/span pairs, where an entry with weight 3 is chosen three times as often
 * as one with weight 1. GetLEDSetting combines one shape/span pick with one or two micro-pattern
 * picks.
 */
using FractureHD.LED;
using FractureHD.LED.Patterns;
using System.Collections.Generic;

namespace FractureHD.LEDSkin
{
    public class Skin
    {
        public string Name { get; private set; }
        private readonly List<WeightedMicroPattern> microPatterns;
        private readonly List<WeightedShapeAndSpan> ShapesAndSpans;
        public List<PatternEnum> AvailablePatterns;

        public Skin(string name, List<WeightedMicroPattern> microPatterns, List<WeightedShapeAndSpan> ShapesAndSpans, List<PatternEnum> availablePatterns)
        {
            // Names are stored in uppercase; a null name throws here.
            Name = name.ToUpper();
            this.microPatterns = microPatterns;
            this.ShapesAndSpans = ShapesAndSpans;
            AvailablePatterns = availablePatterns;
        }

        private LEDMicroPattern GetRandomPattern()
        {
            LEDMicroPattern result = null;
            int maxWeightCount = 0;
            foreach (WeightedMicroPattern pat in microPatterns)
            {
                maxWeightCount += pat.Weight;
            }
            // Draws r in [0, total) and subtracts weights until r goes negative. With weights 3
            // and 1, r of 0–2 selects the first entry and r of 3 selects the second. An empty list
            // or a total weight of zero returns null.
            maxWeightCount = (int)(maxWeightCount * random.NextDouble());
            foreach (WeightedMicroPattern pat in microPatterns)
            {
                maxWeightCount -= pat.Weight;
                if (maxWeightCount < 0)
                {
                    result = pat.MicroPattern;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same weighted draw. If nothing is selected, for example when the list is empty,
        /// the setting's Shape and LEDSpan are left unchanged.
        /// </summary>
        private void GetRandomWeightedShapeAndSpan(ref LEDSetting setting)
        {
            int maxWeightCount = 0;
            foreach (WeightedShapeAndSpan pat in ShapesAndSpans)
            {
                maxWeightCount += pat.Weight;
            }
            maxWeightCount = (int)(maxWeightCount * random.NextDouble());
            foreach (WeightedShapeAndSpan pat in ShapesAndSpans)
            {
                maxWeightCount -= pat.Weight;
                if (maxWeightCount < 0)
                {
                    setting.Shape = pat.Shape;
                    setting.LEDSpan = pat.LEDSpan;
                    break;
                }
            }
        }

        private static readonly System.Random random = new System.Random();

        public LEDSetting GetLEDSetting()
        {
            var setting = new LEDSetting();
            GetRandomWeightedShapeAndSpan(ref setting);
            setting.MicroPatterns = new List<LEDMicroPattern>();
            setting.MicroPatterns.Add(GetRandomPattern());
            // Next(0, 2) returns 0 or 1, so a second micro-pattern is added half of the time; it
            // can be the same as the first.
            if (random.Next(0, 2) == 0) setting.MicroPatterns.Add(GetRandomPattern());

            return setting;
        }
    }
}
