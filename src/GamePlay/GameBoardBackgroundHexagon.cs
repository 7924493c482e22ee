/*
 * A hexagon outline that shrinks and fades out over 30 frames, or grows and fades back in, by
 * moving a playhead through precomputed tables. Colours are shared by all instances; rectangles
 * are built per instance around its grid cell. Hide and Show start at once, or after a delay that
 * Update counts down before stepping the playhead.
 */
using Microsoft.Xna.Framework;

namespace FractureHD.GamePlay
{
    /// <summary>
    /// So, this is basically a hexagon that is always behind the incoming hexagon as a sort of guide
    /// as to where it is going to land...
    /// </summary>
    public class GameBoardBackgroundHexagon
    {
        /// <summary>
        /// Length of both the colour table and the rectangle table.
        /// </summary>
        const int FramesToDisappear = 30;

        public bool IsVisible { get; private set; }
        public Rectangle Rectangle { get { return rectangleSequence[playheadPosition]; } }
        public Color Color { get { return colorSequence[playheadPosition]; } }
        public const int Width = 100, Height = 86;

        private bool isDisappearing;
        private bool isAppearing;
        private int framesToHide;
        private int framesToShow;
        private int playheadPosition;
    
        private readonly Rectangle[] rectangleSequence;
        private static readonly Color[] colorSequence;

        public const int ColumnOffset = 75;
        public const int ColumnVerticleOffset = 43;

        static GameBoardBackgroundHexagon()
        {
            colorSequence = new Color[FramesToDisappear];
            for (int i = 0; i < FramesToDisappear; i++)
            {
                // Alpha is 8.5 × (30 − i): index 0 is 255 and index 29 is 8.
                colorSequence[i] = new Color(255, 255, 255, (int)(byte)(8.5 * (FramesToDisappear - i)));
            }
        }

        public GameBoardBackgroundHexagon(bool isVisible, int gridPositionX, int gridPositionY, int column, int row)
        {
            rectangleSequence = new Rectangle[FramesToDisappear];
            // The offsets 50 and 43 are half of Width and half of Height, which places (x, y) at
            // the hexagon's centre. Columns are 75 apart and rows 43 apart.
            int x = gridPositionX + (column * (ColumnOffset)) + 50;
            int y = gridPositionY + (row * (ColumnVerticleOffset)) + ColumnVerticleOffset;

            double scale = 1;
            const double multiplier = .95;
            // Frame i is scaled by 0.95^i and kept centred. By frame 29 the scale is about 0.226,
            // so 100 by 86 shrinks to 22 by 19.
            for (int i = 0; i < FramesToDisappear; i++)
            {
                int scaledWidth = (int) (scale*Width);
                int scaledHeight =(int) (scale*Height);
                rectangleSequence[i] = new Rectangle(x - scaledWidth / 2, y - scaledHeight / 2, scaledWidth, scaledHeight);
                scale *= multiplier;
            }

            
       
            IsVisible = isVisible;
            isDisappearing = false;
            isAppearing = false;
        }

        public void Update()
        {
            // Both delay counters can fire in the same frame. Show runs second, so it wins.
            if (framesToHide > 0)
            {
                framesToHide--;
                if (framesToHide <= 0)
                {
                    Hide();
                }
            }

            if (framesToShow > 0)
            {
                framesToShow--;
                if (framesToShow <= 0)
                {
                    Show();
                }
            }

            // IsVisible stays true throughout the fade-out and turns false only when the playhead
            // reaches frame 29.
            if (isDisappearing)
            {
                playheadPosition++;
                if (playheadPosition >= FramesToDisappear - 1)
                {
                    playheadPosition = FramesToDisappear - 1;
                    isDisappearing = false;
                    IsVisible = false;
                }
            }
            else if (isAppearing)
            {
                playheadPosition--;
                if (playheadPosition <= 0)
                {
                    playheadPosition = 0;
                    isAppearing = false;
                }
            }
        }

        /// <summary>
        /// A delay of zero or less hides at once; otherwise it replaces any pending hide delay.
        /// </summary>
        public void Hide(int framesToDelay)
        {
            if (framesToDelay <= 0)
            {
                Hide();
                return;
            }
            framesToHide = framesToDelay;
        }

        public void Hide()
        {
            isDisappearing = true;
            isAppearing = false;
        }


        public void Show(int framesToDelay)
        {
            if(framesToDelay <= 0)
            {
                Show();
                return;
            }

            framesToShow = framesToDelay;


        }

        /// <summary>
        /// Plays the sequence backwards from the current playhead, so a fade-out that is halfway
        /// done reverses smoothly.
        /// </summary>
        public void Show()
        {
            IsVisible = true;
            isDisappearing = false;
            isAppearing = true;
        }



    }
}
