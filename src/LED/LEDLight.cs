using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.LED
{
    /// <summary>
    /// One light of the LED grid: a quad of two triangles that plays the micro pattern it was last
    /// given, holding each colour for LEDSpan frames and then keeping the last colour.
    /// </summary>
    public class LEDLight
    {
        readonly Vector3 leftTop, rightTop, leftBottom, rightBottom;

        LEDMicroPattern microPattern;
        int playhead;
        int framesOnColor;
        int span = 1;
        float topTexturePos, bottomTexturePos, leftTexturePos, rightTexturePos;

        /// <summary>
        /// Set by the message overlay each frame it covers this light; it is cleared once drawn.
        /// </summary>
        public bool DisplayWhiteForText { get; set; }

        /// <summary>
        /// The column and row of the light in the grid come with its corners; its colour does not
        /// depend on them.
        /// </summary>
        public LEDLight(Vector3 leftTop, Vector3 rightTop, Vector3 leftBottom, Vector3 rightBottom, int column, int row)
        {
            this.leftTop = leftTop;
            this.rightTop = rightTop;
            this.leftBottom = leftBottom;
            this.rightBottom = rightBottom;
        }

        /// <summary>
        /// Starts the micro pattern from its first colour, drawn with the given area of the LED
        /// texture.
        /// </summary>
        public void SetLED(LEDMicroPattern microPattern, int LEDSpan, float top, float bottom, float left, float right)
        {
            this.microPattern = microPattern;
            playhead = 0;
            framesOnColor = 0;
            span = LEDSpan < 1 ? 1 : LEDSpan;
            topTexturePos = top;
            bottomTexturePos = bottom;
            leftTexturePos = left;
            rightTexturePos = right;
        }

        private Color CurrentColor
        {
            get
            {
                if (DisplayWhiteForText)
                    return Color.White;
                if (microPattern == null || microPattern.Colors.Count == 0)
                    return Color.Black;
                return microPattern.Colors[playhead];
            }
        }

        /// <summary>
        /// Writes this light's six vertices at offset and moves the pattern on by one frame.
        /// </summary>
        public void UpdateReference(ref VertexPositionColorTexture[] vertices, int offset)
        {
            Color color = CurrentColor;
            vertices[offset] = new VertexPositionColorTexture(leftTop, color, new Vector2(leftTexturePos, topTexturePos));
            vertices[offset + 1] = new VertexPositionColorTexture(rightTop, color, new Vector2(rightTexturePos, topTexturePos));
            vertices[offset + 2] = new VertexPositionColorTexture(leftBottom, color, new Vector2(leftTexturePos, bottomTexturePos));
            vertices[offset + 3] = new VertexPositionColorTexture(rightTop, color, new Vector2(rightTexturePos, topTexturePos));
            vertices[offset + 4] = new VertexPositionColorTexture(rightBottom, color, new Vector2(rightTexturePos, bottomTexturePos));
            vertices[offset + 5] = new VertexPositionColorTexture(leftBottom, color, new Vector2(leftTexturePos, bottomTexturePos));

            DisplayWhiteForText = false;
            if (microPattern != null && ++framesOnColor >= span)
            {
                framesOnColor = 0;
                if (playhead < microPattern.Colors.Count - 1)
                    playhead++;
            }
        }
    }
}
