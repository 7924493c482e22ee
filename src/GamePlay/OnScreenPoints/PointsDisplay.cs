/*
 * Plays a short score pop-up: a cell of the ScoreCard sheet that grows and fades out around a
 * screen point. Static tables, built once, hold one color and one centred rectangle per animation
 * step, and map each displayable score to its cell in the sheet. Activate arms an instance;
 * Update, called once per frame, waits out the frame delay and then copies the next step into the
 * Resolve fields, which Draw paints. After the last step, or for a score with no cell, the
 * instance disables itself.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Entities;

namespace FractureHD.GamePlay.OnScreenPoints
{
    sealed class PointsDisplay
    {
        #region Templates
        static readonly Color[] ColorPlaylist;
        static readonly Rectangle[] PositionPlaylist;
        #endregion Templates

        #region Textures
        static readonly Dictionary<int, Rectangle> ImageSourceRectangles;
        #endregion Textures

        #region Fields
        /// <summary>
        /// playlistPosition is a byte; with 42 steps it stays far below 255.
        /// </summary>
        bool IsActive;
        int frameDelay;
        byte playlistPosition;

        Ordinal2d Origin;
        /// <summary>
        /// Should be a positive value greater than 0
        /// </summary>
        int ScoreToDisplay;

        Rectangle ResolvePosition;
        Rectangle ResolveImageSource;
        Color ResolveColor;
        #endregion Fields

        static PointsDisplay()
        {
            #region Setup Color Playlist
            const byte StartingAlpha = 255;
            const byte LastAlpha = 8;
            const byte AlphaDecrement = 6;

            const int Width = 200, Height = 200;
            const float ScaleIncrement = 1.06f;
            float scaleInPercent = 0.25f;

            List<Color> tempColors = new List<Color>();
            List<Rectangle> tempRectangles = new List<Rectangle>();

            // Alpha falls 255, 249, … 9 in steps of 6 while the scale grows 6% per step, giving 42
            // entries; the next alpha, 3, is below 8 and ends the loop. Step 0 is 50×50 at offset
            // (−25, −25), so every rectangle stays centred on the origin it is later shifted to.
            for (byte alpha = StartingAlpha; alpha >= LastAlpha; alpha -= AlphaDecrement, scaleInPercent *= ScaleIncrement)
            {
                tempColors.Add(new Color(255, 255, 255, (int)alpha));
                Rectangle rect;
                rect.X = -(int)(scaleInPercent * Width / 2);
                rect.Y = -(int)(scaleInPercent * Height / 2);
                rect.Width = (int)(scaleInPercent * Width);
                rect.Height = (int)(scaleInPercent * Height);
                tempRectangles.Add(rect);
            }

            ColorPlaylist = tempColors.ToArray();
            PositionPlaylist = tempRectangles.ToArray();
            #endregion Setup Color Playlist
        
            #region Setup Image Source Rectangles
            ImageSourceRectangles = new Dictionary<int, Rectangle>();

            //Section them, since they have addition up to each other

            for(int i = 0; i < 10; i++)
            {
                for(int j = 0; j < 2; j++)
                {
                    if(i == 0 && j == 0)
                    {
                        ImageSourceRectangles.Add(1, new Rectangle((i * 200), (j * 200), 200, 200));
                    }
                    else
                    {
                        // Row j = 0 gets keys 5·i, with 1 in place of 0, and row j = 1 gets 50 +
                        // 5·i; each key points at the 200×200 cell in column i, row j. For
                        // example, score 55 maps to (200, 200, 200, 200). That makes twenty keys
                        // in all, none repeated.
                        ImageSourceRectangles.Add((5 * i) + j * 50, new Rectangle((i * 200), (j * 200), 200, 200));
                    }
                }
            }
            #endregion
        }

        #region Update
        public void Update()
        {
            if (IsActive == false)
            {
                return;
            }

            // While the delay runs, the counter drops by one per Update and no step is taken.
            if (frameDelay > 0)
            {
                frameDelay--;
                return;
            }
            #region Check if the animation is over.
            if (playlistPosition >= ColorPlaylist.Length || playlistPosition >= PositionPlaylist.Length)
            {
                Disable();
                return;
            }
            #endregion

            #region Set data from Templates into Resolution
            ResolvePosition = PositionPlaylist[playlistPosition];
            ResolvePosition.X += Origin.X;
            ResolvePosition.Y += Origin.Y;
            ResolveColor = ColorPlaylist[playlistPosition];
            // A score that is not a key in the sheet table ends the display at once.
            if (ImageSourceRectangles.ContainsKey(ScoreToDisplay))
            {
                ResolveImageSource = ImageSourceRectangles[ScoreToDisplay];
            }
            else
            {
                Disable();
                return;
            }
            #endregion Set data from Templates into Resolution

            playlistPosition++;
        }
        #endregion

        #region Draw
        public void Draw(SpriteBatch spritebatch)
        {
            if (IsActive == false)
            {
                return;
            }

            if (TextureLibrary.ScoreCard != null)
            {
                spritebatch.Draw(TextureLibrary.ScoreCard, ResolvePosition, ResolveImageSource, ResolveColor);
            }
        }

        #endregion Draw

        #region Show/Reset
        /// <summary>
        /// playlistPosition is left as it is here; Reset or Disable set it back to 0, so a run
        /// starts from the first step only after one of them.
        /// </summary>
        public void Activate(Ordinal2d position, int frameDelay, int score)
        {
            IsActive = true;
            Origin = position;
            this.frameDelay = frameDelay;
            this.ScoreToDisplay = score;
        }
        public void Reset()
        {
            IsActive = false;
            playlistPosition = 0;
        }
        void Disable()
        {
            IsActive = false;
            playlistPosition = 0;
        }
        #endregion
    }
}
