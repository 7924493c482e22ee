/*
 * An immutable description of one colour transition: how many frames it takes and the colours it
 * starts and ends with.
 */
using Microsoft.Xna.Framework;

namespace FractureHD.LED
{
    public struct LEDMicroPatternBuildingBlock
    {
        public int FramesCountForTransition { get; private set; }
        public Color StartColor { get; private set; }
        public Color EndColor { get; private set; }

        /// <summary>
        /// Chains to this() so the backing fields are zeroed first; a struct's auto-property
        /// setters cannot be called in its constructor until every field has been assigned.
        /// </summary>
        public LEDMicroPatternBuildingBlock(int frames, byte startColorR, byte startColorG, byte startColorB, byte startColorAlpha, byte endColorR, byte endColorG, byte endColorB, byte endColorAlpha)
            : this()
        {
            FramesCountForTransition = frames;
            StartColor = new Color(startColorR, startColorG, startColorB, startColorAlpha);
            EndColor = new Color(endColorR, endColorG, endColorB, endColorAlpha);
        }

        /// <summary>
        /// No alpha is passed, so XNA's three-component Color constructor makes both colours fully
        /// opaque.
        /// </summary>
        public LEDMicroPatternBuildingBlock(int frames, byte startColorR, byte startColorG, byte startColorB, byte endColorR, byte endColorG, byte endColorB) 
            : this()
        {
            FramesCountForTransition = frames;
            StartColor = new Color(startColorR, startColorG, startColorB);
            EndColor = new Color(endColorR, endColorG, endColorB);
        }

        public LEDMicroPatternBuildingBlock(int frames, Color startColor, Color endColor) 
            : this()
        {
            FramesCountForTransition = frames;
            StartColor = startColor;
            EndColor = endColor;
        }
    }
}
