/*
 * Mutable integer pair whose X and Y properties read and write the same storage as Dimension1 and
 * Dimension2, so either naming works.
 */
namespace FractureHD.Entities
{
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using Microsoft.Xna.Framework;
	using GamePlay;
	using LED;
	using Avatars;

	public struct Ordinal2d
	{
		public int Dimension1;
		public int Dimension2;

		public int X
		{
			get { return Dimension1; }
			set { Dimension1 = value; }
		}

		public int Y
		{
			get { return Dimension2; }
			set { Dimension2 = value; }
		}
	}
}
