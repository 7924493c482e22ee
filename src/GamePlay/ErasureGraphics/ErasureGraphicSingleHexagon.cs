/*
 * Plays a short hexagon flash that grows and fades around a point. A static constructor builds
 * per-frame color and rectangle tables once, shared by every instance. Activate stores the center
 * and a starting play head, Update advances the play head one frame and deactivates at the end of
 * the tables, and Draw scales a fixed region of the erasure texture to that frame's rectangle and
 * tint.
 */
namespace FractureHD.GamePlay.ErasureGraphics
{
    using FractureHD;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;

    internal class ErasureGraphicSingleHexagon
    {
        private static readonly Rectangle SourceRectangle;
        private static readonly Rectangle[] rectanglePlaylist;
        private static readonly Color[] colorPlaylist;
        private bool IsActive;
        private int playHeadPosition;
        private int centerX;
        private int centerY;

        /// <summary>
        /// Alpha falls from 255 by 8 while it is at least 8, giving 31 frames ending at 15, while
        /// scale starts at 0.4 and grows 3% a frame to about 0.97. Each rectangle is centered on
        /// the origin, e.g. frame 0 is 96 by 84 at (-48, -42).
        /// </summary>
        static ErasureGraphicSingleHexagon()
        {
            SourceRectangle = new Rectangle(50, 0x180, 240, 0xd4);
            int alpha = 0xff;
            int alphaMin = 8;
            int fadePerFrame = 8;
            int width = 240;
            int height = 0xd4;
            float scale = 0.4f;
            float scalePerFrame = 1.03f;
            List<Color> colors = new List<Color>();
            List<Rectangle> rectangles = new List<Rectangle>();
            while (alpha >= alphaMin)
            {
                colors.Add(new Color(0xff, 0xff, 0xff, alpha));
                Rectangle rectangle = new Rectangle();
                rectangle.X = -((int) ((scale * width) / 2f));
                rectangle.Y = -((int) ((scale * height) / 2f));
                rectangle.Width = (int) (scale * width);
                rectangle.Height = (int) (scale * height);
                rectangles.Add(rectangle);
                scale *= scalePerFrame;
                alpha -= fadePerFrame;
            }
            colorPlaylist = colors.ToArray();
            rectanglePlaylist = rectangles.ToArray();
        }

        public void Update()
        {
            if (this.IsActive)
            {
                this.playHeadPosition++;
                // Both tables come from the same loop and have equal length, so a flash started at
                // play head zero ends after 31 frames.
                if ((this.playHeadPosition >= colorPlaylist.Length) || (this.playHeadPosition >= rectanglePlaylist.Length))
                {
                    this.IsActive = false;
                }
            }
        }

        /// <summary>
        /// A negative playheadOffset delays the flash: with -5, Update runs five times before Draw
        /// shows frame 0; a positive one skips ahead.
        /// </summary>
        public void Activate(int CenterX, int CenterY, int playheadOffset)
        {
            this.IsActive = true;
            this.playHeadPosition = playheadOffset;
            this.centerX = CenterX;
            this.centerY = CenterY;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            if (this.IsActive && (this.playHeadPosition >= 0))
            {
                if (TextureLibrary.ErasureTexture != null)
                {
                    // The table rectangle is moved from the origin to the stored center, so the
                    // flash grows around that point.
                    Rectangle destinationRectangle = new Rectangle(rectanglePlaylist[this.playHeadPosition].X + this.centerX, rectanglePlaylist[this.playHeadPosition].Y + this.centerY, rectanglePlaylist[this.playHeadPosition].Width, rectanglePlaylist[this.playHeadPosition].Height);
                    spritebatch.Draw(TextureLibrary.ErasureTexture, destinationRectangle, SourceRectangle, colorPlaylist[this.playHeadPosition]);
                }
            }
        }

        /// <summary>
        /// Like the other overload, a delayed activation is skipped until the play head reaches
        /// zero.
        /// </summary>
        public void Draw(SpriteBatch spritebatch, FractureHD.Entities.Ordinal2d position)
        {
            if (this.IsActive && (this.playHeadPosition >= 0))
            {
                if (TextureLibrary.ErasureTexture != null)
                {
                    // Centers on the passed position instead of the point stored by Activate.
                    Rectangle destinationRectangle = new Rectangle(rectanglePlaylist[this.playHeadPosition].X + position.X, rectanglePlaylist[this.playHeadPosition].Y + position.Y, rectanglePlaylist[this.playHeadPosition].Width, rectanglePlaylist[this.playHeadPosition].Height);
                    spritebatch.Draw(TextureLibrary.ErasureTexture, destinationRectangle, SourceRectangle, colorPlaylist[this.playHeadPosition]);
                }
            }
        }
    }
}
