using FractureHD.LED;

namespace FractureHD.LEDSkin
{
    /// <summary>
    /// Pairs a micro pattern with a weight, the share a skin gives it when picking at random.
    /// </summary>
    public class WeightedMicroPattern : WeightedItem
    {
        public LEDMicroPattern MicroPattern { get; private set; }
        public int Weight { get; private set; }

        public WeightedMicroPattern(LEDMicroPattern MicroPattern, int Weight)
        {
            this.MicroPattern = MicroPattern;
            this.Weight = Weight;
        }
    }
}
