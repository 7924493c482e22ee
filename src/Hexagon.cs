/*
 * Holds one board cell: its fixed grid ordinals, its color, a vertical offset with a falling flag,
 * a deletion mark, and flags for ultra, user control and freezing. Cells are changed in place
 * rather than swapped. ClonePropertiesFrom copies state between cells, MarkForDeletion and then
 * ClearIfMarkedForDeletion empty the marked cells, and Clear resets a cell without touching its
 * ordinals.
 */
namespace FractureHD.Entities
{
    public sealed class Hexagon
    {
        public const int Width = 100;
        public const int Height = 86;
        /// <summary>
        /// Next-column horizontal step, three quarters of Width.
        /// </summary>
        public const int ColumnOffset = 75;
        public const int ColumnVerticleOffset = 43; // half of the height
        public enum Colors :byte
        {
            Empty = 0,
            Color1 = 1,
            Color2 = 2,
            Color3 = 3
        }

        #region Properties
        public int FramesToDelay;
        public bool IsUltra;
        public bool IsUnderUserControl;
        private bool isMarkedForDeletion;
        public bool IsMarkedForDeletion { get { return isMarkedForDeletion; } }
        public float VerticleOffset { get; set; }
        public Hexagon(int xOrdinal, int yOrdinal)
            {
                this.xOrdinal = xOrdinal;
                this.yOrdinal = yOrdinal;
            }
        #endregion

        #region Falling
        public bool IsFalling = false;
        /// <summary>
        /// True only when the cell is not falling and the offset is exactly zero; an offset of 0.5
        /// with IsFalling false still counts as moving.
        /// </summary>
        public bool IsAtRest
        {
            get
            {
                if (!IsFalling && VerticleOffset == 0)
                    return true;
                return false;
            }
        }
        #endregion

        #region Color
        public bool IsEmpty
        {
            get
            {
                if (color== Colors.Empty)
                    return true;
                return false;
            }
        }
        private Colors color = Colors.Empty;
        public Colors Color { get { return color; } }

        /// <summary>
        /// Copies color, motion and flags, but not the ordinals, the deletion mark or the freeze
        /// state, so a cell keeps its own place and frozen status.
        /// </summary>
        public void ClonePropertiesFrom(Hexagon cloneFrom)
        {
            this.color = cloneFrom.color;
            VerticleOffset = cloneFrom.VerticleOffset;
            IsFalling = cloneFrom.IsFalling;
            FramesToDelay = cloneFrom.FramesToDelay;
            IsUltra = cloneFrom.IsUltra;
            IsUnderUserControl = cloneFrom.IsUnderUserControl;
        }

        /// <summary>
        /// Adds the adjustment to the copied offset: a source offset of 10 with an adjustment of 86
        /// gives 96.
        /// </summary>
        public void ClonePropertiesFrom(Hexagon cloneFrom, int hexagonHeightAdjustment)
        {
            this.color = cloneFrom.color;
            VerticleOffset = cloneFrom.VerticleOffset + hexagonHeightAdjustment;
            IsFalling = cloneFrom.IsFalling;
            FramesToDelay = cloneFrom.FramesToDelay;
            IsUltra = cloneFrom.IsUltra;
            IsUnderUserControl = cloneFrom.IsUnderUserControl;
        }
        #endregion

        #region Position/Selection
        private readonly int xOrdinal;
        public int XOrdinal { get { return xOrdinal; } }
        private readonly int yOrdinal;
        public int YOrdinal { get { return yOrdinal; } }
        #endregion

        #region Clear
        /// <summary>
        /// Resets the deletion mark and the freeze state as well, so a cleared cell starts over as
        /// empty and at rest.
        /// </summary>
        public void Clear()
        {
            color = Colors.Empty;
            IsFalling = false;
            VerticleOffset = 0;
            isMarkedForDeletion = false;
            FramesToDelay = 0;
            IsUltra = false;
            UnFreezeInPlace();
            IsUnderUserControl = false;
        }

        /// <summary>
        /// Empties only the cells flagged by MarkForDeletion, so marking can finish before any cell
        /// is emptied.
        /// </summary>
        public void ClearIfMarkedForDeletion()
        {
            if (isMarkedForDeletion)
                Clear();
        }

        public void MarkForDeletion()
        {
            isMarkedForDeletion = true;
        }
        #endregion

        #region Color Management
        public void SetColor(Hexagon.Colors color)
        {
            this.color = color;
        }
        #endregion

        #region Freezing
        private bool isFrozenInPlace;
        public void FreezeInPlace()
        {
            isFrozenInPlace = true;
        }
        public void UnFreezeInPlace()
        {
            isFrozenInPlace = false;
        }
        public bool IsFrozenInPlace { get { return isFrozenInPlace; } }
        #endregion
    }
}
