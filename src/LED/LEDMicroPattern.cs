/*
 * Builds frame-by-frame colour sequences for LED lights by linear fading. The constructor is
 * private, so instances come only from the two Build methods. One fades between a single start and
 * end colour, and the other joins several fades described by building blocks.
 */
using Microsoft.Xna.Framework;

namespace FractureHD.LED
{
    using System.Collections.Generic;

    public class LEDMicroPattern
    {
        public List<Color> Colors;

        private LEDMicroPattern()
        {
            Colors = new List<Color>();
        }

        public static LEDMicroPattern Build(IList<LEDMicroPatternBuildingBlock> blocks)
        {
            LEDMicroPattern toReturn = new LEDMicroPattern();

            foreach (LEDMicroPatternBuildingBlock block in blocks)
            {
                // Endpoints are inclusive, so each block adds FramesCountForTransition + 1
                // colours, and a block's end colour and the next block's start colour both appear.
                for (int i = 0; i <= block.FramesCountForTransition; i++)
                {
                    toReturn.Colors.Add(GetMixedColor(block.FramesCountForTransition, i, block.StartColor, block.EndColor));
                }
            }

            return toReturn;
        }

        private static Color GetMixedColor(int framesToFade, int currentFrame, Color startColor, Color endColor)
        {
            // Each channel is start*(n-i)/n + end*i/n, truncated to a byte. For example, with n =
            // 4 and i = 1, fading R from 200 to 0 gives 150.
            return new Color(
                                (byte)(((double)startColor.R / framesToFade) * (framesToFade - currentFrame) + ((double)endColor.R / framesToFade) * currentFrame),
                                (byte)(((double)startColor.G / framesToFade) * (framesToFade - currentFrame) + ((double)endColor.G / framesToFade) * currentFrame),
                                (byte)(((double)startColor.B / framesToFade) * (framesToFade - currentFrame) + ((double)endColor.B / framesToFade) * currentFrame),
                                (byte)(((double)startColor.A / framesToFade) * (framesToFade - currentFrame) + ((double)endColor.A / framesToFade) * currentFrame)
                            );
        }

        public static LEDMicroPattern Build(int framesToFade, Color startColor, Color endColor)
        {
            LEDMicroPattern microPattern = new LEDMicroPattern();

            // Same interpolation written inline. A framesToFade of 2 from black to white gives
            // channel values 0, 127 and 255, since 127.5 is truncated.
            for (int i = 0; i <= framesToFade; i++)
            {
                microPattern.Colors.Add(new Color
                    (
                        (byte)((double)startColor.R / framesToFade * (framesToFade - i) + (double)endColor.R / framesToFade * i),
                        (byte)((double)startColor.G / framesToFade * (framesToFade - i) + (double)endColor.G / framesToFade * i),
                        (byte)((double)startColor.B / framesToFade * (framesToFade - i) + (double)endColor.B / framesToFade * i),
                        (byte)((double)startColor.A / framesToFade * (framesToFade - i) + (double)endColor.A / framesToFade * i)
                    )
                );
            }

            return microPattern;
        }
    }
}
