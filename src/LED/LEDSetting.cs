/*
 * Groups micro-patterns, shape and span as one struct; copies share the same list.
 */
namespace FractureHD.LED
{
    using System.Collections.Generic;

    public struct LEDSetting
    {
        public List<LEDMicroPattern> MicroPatterns { get; set; }
        public LEDShape Shape { get; set; }
        public int LEDSpan { get; set; }
    }
}
