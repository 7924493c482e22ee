/*
 * Keeps a fixed pool of 100 PointsDisplay objects and reuses them in a ring. The pool and the
 * write position are static, so every manager instance shares them. The constructor resets all
 * entries, Update and Draw forward to every entry each frame, and AddPointsDisplay activates the
 * next slot in turn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Entities;

namespace FractureHD.GamePlay.OnScreenPoints
{
    public sealed class PointsDisplayManager
    {
        private const int count = 100;
        private static readonly PointsDisplay[] Points;
        private static int position;

        static PointsDisplayManager()
        {
            List<PointsDisplay> tempPointsDisplays = new List<PointsDisplay>();
            for (int i = 0; i < count; i++)
            {
                tempPointsDisplays.Add(new PointsDisplay());
            }
            Points = tempPointsDisplays.ToArray();
        }

		/// <summary>
		/// Because Points is static, constructing a manager also resets displays that another
		/// instance started. The static position is not reset here.
		/// </summary>
		public PointsDisplayManager ()
		{
			for (int n = 0; n < Points.Length; n++) {
				Points [n].Reset ();
			}
		}

		public void Update ()
		{
			for (int i = 0; i < Points.Length; i++) {
				Points[i].Update();
			}
		}

		public void Draw (SpriteBatch spritebatch)
		{
			for (int i = 0; i < Points.Length; i++) {
				Points[i].Draw(spritebatch);
			}
		}

        /// <summary>
        /// When more than 100 displays are live, the oldest slot is overwritten. For example, after
        /// 100 calls position wraps from 99 back to 0, so the 101st call reuses the first slot even
        /// if it is still showing.
        /// </summary>
        public void AddPointsDisplay(FractureHD.Entities.Ordinal2d Origin, int score, int framesToDelay)
        {
            Points[position].Activate(Origin, framesToDelay, score);

            position++;

            if (position >= count)
            {
                position = 0;
            }
        }
    }
}
