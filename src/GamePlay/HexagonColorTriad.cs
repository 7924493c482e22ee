/*
 * A value type holding three hexagon colours, with a random generator and copy helpers that
 * overwrite all three colours.
 */
using FractureHD.Entities;
using System;

namespace FractureHD.GamePlay
{
    public struct HexagonColorTriad
    {
        /// <summary>
        /// One Random instance shared by every triad.
        /// </summary>
        private static readonly Random random = new Random();
        public Hexagon.Colors Color1 { get; set; }
        public Hexagon.Colors Color2 { get; set; }
        public Hexagon.Colors Color3 { get; set; }

        public HexagonColorTriad(Hexagon.Colors color1, Hexagon.Colors color2, Hexagon.Colors color3)
            : this()
        {
            Color1 = color1;
            Color2 = color2;
            Color3 = color3;
        }

        public static HexagonColorTriad GetRandom()
        {
            // Next(1, 4) returns 1 to 3 because the upper bound is exclusive, so enum value 0 is
            // never chosen.
            return new HexagonColorTriad((Hexagon.Colors)random.Next(1, 4), (Hexagon.Colors)random.Next(1, 4), (Hexagon.Colors)random.Next(1, 4));
        }

        public void CopyValuesFrom(HexagonColorTriad copyFrom)
        {
            Color1 = copyFrom.Color1;
            Color2 = copyFrom.Color2;
            Color3 = copyFrom.Color3;
        }

        /// <summary>
        /// copyTo is passed by reference, so the caller's triad receives the colours.
        /// </summary>
        public void CopyValuesTo(ref HexagonColorTriad copyTo)
        {
            copyTo.Color1 = this.Color1;
            copyTo.Color2 = this.Color2;
            copyTo.Color3 = this.Color3;
        }
    }
}
