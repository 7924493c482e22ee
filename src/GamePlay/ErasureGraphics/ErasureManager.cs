/*
 * Pools erasure graphics in two fixed arrays allocated once in the constructor: 100 for triples
 * and 256 for single hexagons. Each Add call reuses the next slot in round-robin order and calls
 * Activate on it, overwriting whatever that slot held. Update and Draw visit every slot each
 * frame, and the two pools advance independently.
 */
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay.ErasureGraphics
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Xna.Framework;


    public sealed class ErasureManager
    {
        private const int TripleCount = 100;
        private const int SingleCount = 256;

        private readonly ErasureGraphic[] tripleGraphics;
        private readonly ErasureGraphicSingleHexagon[] singleGraphics;

        private int tripleListPosition;
        private int singlePosition;

        public ErasureManager()
        {
            tripleGraphics = new ErasureGraphic[TripleCount];
            for (int i = 0; i < TripleCount; i++)
            {
                tripleGraphics[i] = new ErasureGraphic();
            }

            singleGraphics = new ErasureGraphicSingleHexagon[SingleCount];
            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i] = new ErasureGraphicSingleHexagon();
            }
        }

        public void Update()
        {
            for (int i = 0; i < TripleCount; i++)
            {
                tripleGraphics[i].Update();
            }

            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i].Update();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < TripleCount; i++)
            {
                tripleGraphics[i].Draw(spriteBatch);
            }

            for (int i = 0; i < SingleCount; i++)
            {
                singleGraphics[i].Draw(spriteBatch);
            }
        }

        private void IncrementTriplePosition()
        {
            // Wraps to 0 at the end, so the oldest slot is reused first. Because each triple add
            // takes two slots, the pool cycles after 50 calls.
            tripleListPosition++;
            if (tripleListPosition >= tripleGraphics.Length)
                tripleListPosition = 0;
        }

        private void IncrementSinglePosition()
        {
            singlePosition++;
            if (singlePosition >= singleGraphics.Length)
                singlePosition = 0;
        }

        public void AddTripleErasureGraphic(int centerX, int centerY, bool pointsLeft)
        {
            // Each triple add fills two consecutive slots at the same centre, passing 0 as the
            // last Activate argument for the first slot and 5 for the second.
            tripleGraphics[tripleListPosition].Activate(centerX, centerY, pointsLeft, 0);
            IncrementTriplePosition();

            tripleGraphics[tripleListPosition].Activate(centerX, centerY, pointsLeft, 5);
            IncrementTriplePosition();
        }

        public void AddSingleErasureGraphic(int centerX, int centerY)
        {
            // Same two-slot pattern as the triple add, so 128 calls cycle the 256-slot pool.
            singleGraphics[singlePosition].Activate(centerX, centerY, 0);
            IncrementSinglePosition();

            singleGraphics[singlePosition].Activate(centerX, centerY, 5);
            IncrementSinglePosition();
        }

        public void AddSingleErasureGraphic(int centerX, int centerY, int delay)
        {
            // Uses a single slot and passes the delay negated, so a delay of 10 reaches Activate
            // as -10.
            singleGraphics[singlePosition].Activate(centerX, centerY, -delay);
            IncrementSinglePosition();
        }
    }
}
