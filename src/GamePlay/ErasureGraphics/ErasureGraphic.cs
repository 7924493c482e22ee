/*
 * Plays a short spark image that grows and fades around a point once it is activated. A static
 * constructor builds two parallel per-frame tables shared by every instance: a white tint whose
 * alpha drops by 8 each frame, and a destination rectangle centred on the origin that grows by 3%
 * each frame. Activate stores the centre, the direction and the starting frame. Each Update
 * advances one frame and deactivates the graphic once it runs past the end of the tables. Draw
 * offsets the current frame's rectangle by the centre and picks the left- or right-pointing half
 * of the texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay.ErasureGraphics
{
    /// <summary>
    /// Draws the erasure graphic victory sparks
    /// </summary>
    public sealed class ErasureGraphic
    {
        private bool IsActive;
        private int playHeadPosition;
        private bool pointsLeft;
        /// <summary>
        /// The erasure texture holds two 440x384 frames side by side: the one at x 0 points right
        /// and the one at x 440 points left.
        /// </summary>
        private static readonly Rectangle SourceRectangePointsRight;
        private static readonly Rectangle SourceRectangePointsLeft;

        private int centerX;
        private int centerY;


        private static readonly Rectangle[] rectanglePlaylist;
        private static readonly Color[] colorPlaylist;

        /// <summary>
        /// Static Constructor
        /// </summary>
        static ErasureGraphic()
        {
            SourceRectangePointsRight = new Rectangle(0, 0, 440, 384);
            SourceRectangePointsLeft = new Rectangle(440, 0, 440, 384);
            
            //PARAMATERS
            byte Alpha = 255;
            const byte AlphaMin = 8;
            const byte FadeSpeed = 8;

            const int RectangeWidth = 440;
            const int RectangeHeight = 384;
            float RectangleScale = 0.4f;

            const float RectangleGrowthFactor = 1.03f;



            var colorList = new List<Color>();
            var rectangleList = new List<Rectangle>();

            // Alpha runs 255, 247, ... 15; the next step gives 7, which is below AlphaMin, so the
            // loop stops before the byte could wrap and both tables get 31 entries.
            while (Alpha >= AlphaMin)
            {
                colorList.Add(new Color(255, 255, 255, (int)Alpha));

                // The first frame, at scale 0.4, is 176 wide and 153 high with offset (-88, -76),
                // so it is centred on the point that Draw adds; by the last frame the scale has
                // grown to about 0.97.
                var offsetRectangle = new Rectangle
                    {
                        X = -(int)(RectangleScale * RectangeWidth / 2),
                        Y = -(int)(RectangleScale * RectangeHeight / 2),
                        Width = (int)(RectangleScale * RectangeWidth),
                        Height = (int)(RectangleScale * RectangeHeight)
                    };

                rectangleList.Add(offsetRectangle);

                RectangleScale *= RectangleGrowthFactor;
                Alpha -= FadeSpeed;
            }

            colorPlaylist = colorList.ToArray();
            rectanglePlaylist = rectangleList.ToArray();
        }

        public void Update()
        {
            if (IsActive == false)
            {
                return;
            }

            playHeadPosition++;
            // Once the playhead passes the last entry the graphic stops drawing, and it stays
            // inactive until Activate is called again.
            if (playHeadPosition >= colorPlaylist.Length || playHeadPosition >= rectanglePlaylist.Length)
            {
                IsActive = false;
            }
        }

        public void Activate(int CenterX, int CenterY, bool pointsLeft, int playheadOffset)
        {
            IsActive = true;
            // Draw indexes both tables with this value directly, so the offset is expected to lie
            // within 0 to 30; a positive offset starts the effect partway, skipping its earlier,
            // smaller and more opaque frames.
            playHeadPosition = playheadOffset;


            centerX = CenterX;
            centerY = CenterY;
            this.pointsLeft = pointsLeft;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            if (IsActive == false)
            {
                return;
            }

            // Nothing is drawn until the texture has been loaded, but the playhead still advances
            // in Update.
            if (TextureLibrary.ErasureTexture != null)
            {
                var currentRectangle = new Rectangle(
                    rectanglePlaylist[playHeadPosition].X + centerX,
                    rectanglePlaylist[playHeadPosition].Y + centerY,
                    rectanglePlaylist[playHeadPosition].Width,
                    rectanglePlaylist[playHeadPosition].Height);
                

                if (pointsLeft)
                {
                    spritebatch.Draw(TextureLibrary.ErasureTexture,
                        currentRectangle,
                        SourceRectangePointsLeft,
                        colorPlaylist[playHeadPosition]);
                }
                else
                {
                    spritebatch.Draw(TextureLibrary.ErasureTexture,
                        currentRectangle,
                        SourceRectangePointsRight,
                        colorPlaylist[playHeadPosition]);
                }
            }
        }
    }
}
