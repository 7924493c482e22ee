/*
 * Holds the four texture coordinates of one LED shape, set once at construction and passed by the
 * patterns to each LED they light. The Shape enum lists sixteen variants: large, medium, small and
 * multi for each of diamond, square, bar and circle.
 */
using FractureHD.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.LED
{
	public class LEDShape
	{
		public enum Shape
		{
			DiamondLarge,
			DiamondMedium,
			DiamondSmall,
			DiamondMulti,
			SquareLarge,
			SquareMedium,
			SquareSmall,
			SquareMulti,
			BarLarge,
			BarMedium,
			BarSmall,
			BarMulti,
			CircleLarge,
			CircleMedium,
			CircleSmall,
			CircleMulti
		}

		public float TopTexturePos { get; private set; }
		public float BottomTexturePos { get; private set; }
		public float LeftTexturePos { get; private set; }
		public float RightTexturePos { get; private set; }

		/// <summary>
		/// The values are stored exactly as given, with no range check.
		/// </summary>
		public LEDShape(float TopTexturePos, float BottomTexturePos, float LeftTexturePos, float RightTexturePos)
		{
			this.TopTexturePos = TopTexturePos;
			this.BottomTexturePos = BottomTexturePos;
			this.LeftTexturePos = LeftTexturePos;
			this.RightTexturePos = RightTexturePos;
		}
	}
}
