/*
 * Runs a fixed ring of 100 special-piece graphics. Each frame it updates and draws all of them at
 * a position the caller supplies, and it activates the next one every 30 frames. The delay is
 * counted in Update calls, not in time, so Update must be called once per frame for the timing to
 * hold.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay
{
    public sealed class SpecialPieceDisplay
    {
        private const int FramesToDelayBeforeAddingNewDisplay = 30;

        private readonly SpecialPieceGraphic[] singleGraphics;
        private const int SingleCount = 100;
        private int singlePosition;

        private int frameCount;

        /// <summary> Default Constructor. </summary>
        public SpecialPieceDisplay()
        {
            singleGraphics = new SpecialPieceGraphic[SingleCount];
            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i] = new SpecialPieceGraphic();
            }
        }

        /// <summary> Updates the display. </summary>
        public void Update()
        {
            frameCount++;
            // Every 30th call activates one graphic, so at 60 calls a second two graphics are
            // activated each second.
            if (frameCount >= FramesToDelayBeforeAddingNewDisplay)
            {
                AddSingleErasureGraphic(0, 0);
                frameCount = 0;
            }

            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i].Update();
            }
        }

        /// <summary> Draws the Special Pieces at the given position. </summary>
        /// <param name="spriteBatch"> Reference to SpriteBatch. </param>
        /// <param name="position"> Position on Screen to display the Special Piece. </param>
        public void Draw(SpriteBatch spriteBatch,
                         Entities.Ordinal2d position)
        {
            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i].Draw(spriteBatch, position);
            }
        }

        private void IncrementSinglePosition()
        {
            singlePosition++;
            if (singlePosition >= singleGraphics.Length)
            {
                singlePosition = 0;
            }
        }

        /// <summary>
        /// Activates the slot at singlePosition and then advances it, wrapping from 99 back to 0.
        /// After 100 activations the oldest slot is activated again.
        /// </summary>
        private void AddSingleErasureGraphic(int centerX, int centerY)
        {
            singleGraphics[singlePosition].Activate();
            IncrementSinglePosition();
        }
    }
}
