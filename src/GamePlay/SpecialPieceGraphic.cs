/*
 * Plays a short one-shot effect in which the special-piece sprite grows and fades out around a
 * point. The static constructor precomputes one rectangle and one colour per frame. Activate
 * restarts playback, Update advances one frame and switches off at the end, and Draw draws the
 * current frame while the effect is active.
 */
using FractureHD.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace FractureHD.GamePlay
{
    internal class SpecialPieceGraphic
    {
        private static readonly Rectangle[] rectanglePlaylist;
        private static readonly Color[] colorPlaylist;

        private bool IsActive;
        private int playHeadPosition;

        static SpecialPieceGraphic()
        {
            // Alpha falls by 4 from 255 and the loop stops once it drops below 4, at 3. That gives
            // 63 frames, ending at alpha 7, and the byte never wraps. Scale grows 1.5% per frame,
            // from 0.5 to about 1.26.
            byte alpha = 255;
            byte alphaMin = 4;
            byte fadePerFrame = 4;
            int Width = 240;
            int Height = 212;
            float scale = 0.5f;
            float scalePerFrame = 1.015f;

            List<Color> colors = new List<Color>();
            List<Rectangle> rectangles = new List<Rectangle>();
            while (alpha >= alphaMin)
            {
                colors.Add(new Color(255, 255, 255, (int)alpha));
                Rectangle r = new Rectangle();
                // Negative offsets centre the rectangle on the point later added in Draw; the
                // first frame is 120×106 at (-60,-53).
                r.X = -(int)(scale * Width / 2f);
                r.Y = -(int)(scale * Height / 2f);
                r.Width = (int)(scale * Width);
                r.Height = (int)(scale * Height);
                rectangles.Add(r);
                scale *= scalePerFrame;
                alpha -= fadePerFrame;
            }
            colorPlaylist = colors.ToArray();
            rectanglePlaylist = rectangles.ToArray();
        }

        public void Update()
        {
            if (!IsActive) return;
            playHeadPosition++;
            // Stopping here, when the play head reaches 63, keeps Draw from indexing past the end,
            // because Draw returns early once IsActive is false.
            if (playHeadPosition >= colorPlaylist.Length || playHeadPosition >= rectanglePlaylist.Length)
                IsActive = false;
        }

        /// <summary>
        /// Restarts from the first frame even if playback is already running.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
            playHeadPosition = 0;
        }

        public void Draw(SpriteBatch spritebatch, Ordinal2d position)
        {
            if (!IsActive) return;
            if (TextureLibrary.SpecialPiece != null)
            {
                Rectangle tempRect = new Rectangle(rectanglePlaylist[playHeadPosition].X + position.X, rectanglePlaylist[playHeadPosition].Y + position.Y,
                    rectanglePlaylist[playHeadPosition].Width, rectanglePlaylist[playHeadPosition].Height);
                spritebatch.Draw(TextureLibrary.SpecialPiece, tempRect, colorPlaylist[playHeadPosition]);
            }
        }
    }
}
