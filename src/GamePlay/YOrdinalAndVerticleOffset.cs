namespace FractureHD.GamePlay
{
    /// <summary>
    /// Orders candidates by YOrdinal and then VerticleOffset. An invalid entry always loses to the
    /// other argument.
    /// </summary>
    public struct YOrdinalAndVerticleOffset
    {
        /// <summary>
        /// If IsValid is false, then the value is not usable.
        /// </summary>
        public bool IsValid;

        /// <summary>
        /// Typically where the object is on the playing field. Typically you will want the highest number, unless you
        /// are doing some fancy ordering.
        /// </summary>
        public int YOrdinal;

        /// <summary>
        /// Typically used to determine precedence for objects OFFSIDE of the playing field. Used to handle overflows.
        /// If two other objects share the same yOrdinal values, then the higher VerticleOffset takes precedence. Use
        /// highest value for proper results.
        /// </summary>
        public float VerticleOffset;

        /// <summary>
        /// Compare two YOrdinalAndVerticleOffset data points to determine which takes priority.
        /// </summary>
        /// <param name="v1">First value.</param>
        /// <param name="v2">Second value.</param>
        public static YOrdinalAndVerticleOffset GetHighestValue(YOrdinalAndVerticleOffset v1, YOrdinalAndVerticleOffset v2)
        {
            if (!v1.IsValid)
            {
                return v2;
            }
            if (!v2.IsValid)
            {
                return v1;
            }

            // Y grows down the screen, so the highest position is the smaller YOrdinal, and then
            // the smaller VerticleOffset.
            if (v1.YOrdinal < v2.YOrdinal)
            {
                return v1;
            }
            if (v2.YOrdinal < v1.YOrdinal)
            {
                return v2;
            }
            if (v1.VerticleOffset < v2.VerticleOffset)
            {
                return v1;
            }
            if (v2.VerticleOffset < v1.VerticleOffset)
            {
                return v2;
            }

            // On a full tie the first argument wins, so argument order decides equal cases.
            return v1;
        }
        /// <summary>
        /// Compare three YOrdinalAndVerticleOffset data points to determine which takes priority.
        /// </summary>
        public static YOrdinalAndVerticleOffset GetHighestValue(YOrdinalAndVerticleOffset v1, YOrdinalAndVerticleOffset v2, YOrdinalAndVerticleOffset v3)
        {
            // Folds pairwise, so ties resolve in favour of the earliest valid argument.
            return GetHighestValue(GetHighestValue(v1, v2), v3);
        }
    }
}
