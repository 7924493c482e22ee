/*
 * Runs one player-controlled group of three hexagons on a shared hexagon grid. It places a new
 * group at a drop column, reads the active player's gamepad each Update, and moves, flips, rotates
 * or hard-drops the group by copying hexagon properties from cell to cell. The fields hex1, hex2
 * and hex3 point at the grid cells that hold the group, so each move clones into the target cells,
 * clears the old ones and then repoints the fields. Other code reports landings through
 * NotifyHexagonStoppedFalling, which ends the turn, advances the player and places the next group.
 * A new group is frozen when another manager's controlled hexagons sit in the top rows, and a wait
 * overlay can then be drawn over its launch pad until UnFreeze is called.
 */
using System;
using FractureHD.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace FractureHD.GamePlay
{
    /// <summary>
    /// Base for the controllers of a three-hexagon group; subclasses can override Update and
    /// AddNewUserControlledHexagonGroup. The spawn layout puts hex1 at (x, y), hex2 at (x, y + 2)
    /// in the same column and hex3 at (x + 1, y + 1) in the next column.
    /// </summary>
    public abstract class UserControlManagerBase
    {
        #region Private enums and region

        /// <summary>
        /// Tells which side hex3 lies on relative to the column shared by hex1 and hex2. A new
        /// group starts as PointsRight and each successful TryFlipHorizontal toggles it.
        /// </summary>
        protected enum GroupType
        {
            PointsRight = 0,
            PointsLeft = 1
        }

        #endregion

        #region Public read / private write fields or properties

        /// <summary>
        /// Each Applied flag is true only for the frame in which the matching operation succeeded.
        /// Update resets all five before reading input, and a move or flip that aborts leaves its
        /// flag false.
        /// </summary>
        public bool AppliedLeft { get; private set; }
        public bool AppliedRight { get; private set; }
        public bool AppliedFlip { get; private set; }
        public bool AppliedRotateClockwise { get; private set; }
        public bool AppliedRotateCounterClockwise { get; private set; }

        #endregion

        #region Private fields and properties

        #region Coop wait properties

        /// <summary>
        /// Position of the highest unfrozen group, supplied from outside. Only
        /// DrawCooperativeHexDelayOverlay reads it, to decide where to cut the overlay.
        /// </summary>
        private YOrdinalAndVerticleOffset HighestNonFrozenVerticalPosition;


        /// <summary>
        /// Stored as given; the next call to DrawCooperativeHexDelayOverlay uses it.
        /// </summary>
        public void SetHighestNonFrozenVerticalPosition(YOrdinalAndVerticleOffset value)
        {

                HighestNonFrozenVerticalPosition = value;
            }

        /// <summary>
        /// When true the drop column is centred in the enabled columns of the board; when false the
        /// fixed startPositionOrdinalX is used.
        /// </summary>
        private readonly bool allowAutomaticReposition;
       private bool isFrozen;
        private readonly GameSystem gameSystem;

        /// <summary>
        /// Holds DateTime.MinValue until the first Freeze; UnFreeze does not change it.
        /// </summary>
        public DateTime LastFrozenAt
        {
            get { return lastFrozenAt; }
        }

        public bool IsFrozen
        {
            get { return isFrozen; }
        }

      

        /// <summary>
        /// Called only when a group that has just spawned cannot start. It marks all three cells as
        /// frozen in place; Update then applies no input, and the ExcludingOtherFrozenManagers
        /// check ignores these cells.
        /// </summary>
        private void Freeze()
        {
            hex1.FreezeInPlace();
            hex2.FreezeInPlace();
            hex3.FreezeInPlace();

            isFrozen = true;

            lastFrozenAt = DateTime.Now;
        }

        /// <summary>
        /// Releases the three cells of the current group. It dereferences hex1 to hex3, so a group
        /// must exist.
        /// </summary>
        public void UnFreeze()
        {
            hex1.UnFreezeInPlace();
            hex2.UnFreezeInPlace();
            hex3.UnFreezeInPlace();

            isFrozen = false;
        }
        #endregion



        #region Output state fields

        /// <summary>
        /// Colors for the next group, rolled in advance so they can be shown before
        /// AddNewUserControlledHexagonGroup applies them and rolls the following set.
        /// </summary>
        public Hexagon.Colors h1ColorNext;
        public Hexagon.Colors h2ColorNext;
        public Hexagon.Colors h3ColorNext;

        /// <summary>
        /// References to the grid cells that hold the current group. They are null between a
        /// landing and the next spawn, and after a spawn that found its cells occupied.
        /// </summary>
        protected Hexagon hex1;
        protected Hexagon hex2;
        protected Hexagon hex3;

        /// <summary>
        /// Scratch hexagons outside the grid, used by the rotations so each cell's old properties
        /// survive while all three cells are overwritten.
        /// </summary>
        protected Hexagon hex1Buffer;
        protected Hexagon hex2Buffer;
        protected Hexagon hex3Buffer;

        protected Hexagon[,] grid;

        protected GameBoardBase gameBoard;

        private int framesToDelay;
        #endregion

        #region Gamepad input fields

        /// <summary>
        /// Decides whose gamepad Update reads; every landing advances it.
        /// </summary>
        public ActivePlayerIndexManager activePlayerIndexManager;

        /// <summary>
        /// Compared each frame so a change of active player can reset the stored input state.
        /// </summary>
        private PlayerIndex currentPlayerIndex;
        private PlayerIndex previousPlayerIndex;

        private GamePadState previousGamePadState;
        private GamePadState currentState;

        /// <summary>
        /// Count of consecutive frames each direction has been held; Update turns these counts into
        /// single presses and auto-repeat.
        /// </summary>
        private int LeftHeldFrames;
        private int RightHeldFrames;
        private int DownHeldFrames;

        /// <summary>
        /// Drop column used when automatic repositioning is off.
        /// </summary>
        private readonly int startPositionOrdinalX;

        #endregion

        /// <summary>
        /// Set to PointsRight at spawn and toggled by each successful flip; the rotations and the
        /// flip choose their cell mappings from it.
        /// </summary>
        private GroupType currentGroupType;

        /// <summary>
        /// One generator shared by the color rolls and the ultra rolls.
        /// </summary>
        private readonly Random random;

        private DateTime lastFrozenAt = DateTime.MinValue;

        /// <summary>
        /// Passes the active player manager's ordinal through unchanged.
        /// </summary>
        public int ActivePlayerIndexOrdinal
        {
            get { return activePlayerIndexManager.ActivePlayerIndexOrdinal; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Does not spawn a group. It only stores settings, allocates the rotation buffers and
        /// rolls the first preview colors, so AddNewUserControlledHexagonGroup must run before the
        /// controls do anything.
        /// </summary>
        public UserControlManagerBase( int startPositionOrdinalX, bool allowAutomaticReposition,  Hexagon[,] grid, GameSystem gameSystem, GameBoardBase gameBoard)
        {
            this.allowAutomaticReposition = allowAutomaticReposition;
            this.gameSystem = gameSystem;
            this.startPositionOrdinalX = startPositionOrdinalX;
            this.random = new Random();
            this.grid = grid;
                // Created once with coordinates -1, -1 and reused by every rotation.
                hex1Buffer = new Hexagon(-1, -1);
                hex2Buffer = new Hexagon(-1, -1);
                hex3Buffer = new Hexagon(-1, -1);
                
                activePlayerIndexManager = new ActivePlayerIndexManager(gameSystem);

                this.gameBoard = gameBoard;

                SetNextHexagonColors();
        }

        /// <summary>
        /// A landing of any one of the three pieces ends the turn for the whole group. Control
        /// flags are cleared on the cells, the fields are nulled so input is ignored, the next
        /// player becomes active and a new group is placed.
        /// </summary>
        public void NotifyHexagonStoppedFalling(Hexagon landedHexagon)
        {
            //Have to check all 3 because they can rotate
            if (landedHexagon == hex1 || landedHexagon == hex2 || landedHexagon == hex3)
            {
                gameSystem.AudioManagerInstance.PlayPiecesLand();

                // Clearing the flags matters because the cooperative checks treat any controlled,
                // non-empty cell that is not hex1, hex2 or hex3 as another manager's block.
                hex1.IsUnderUserControl = false;
                hex2.IsUnderUserControl = false;
                hex3.IsUnderUserControl = false;
                hex1 = null;
                hex2 = null;
                hex3 = null;

                NextPlayer();
                AddNewUserControlledHexagonGroup();
            }
        }

        public void AddPlayer(PlayerIndex playerIndex)
        {
            activePlayerIndexManager.AddPlayerIndex(playerIndex);
        }

        /// <summary>
        /// Called when the active player changes, so the new player's first frame is compared with
        /// a neutral state and no hold count carries over. A button the new player is already
        /// holding therefore counts as a fresh press.
        /// </summary>
        private void ClearPlayerIndexData()
        {
            previousGamePadState = new GamePadState();
            currentState = new GamePadState();
            LeftHeldFrames = 0;
            RightHeldFrames = 0;
            DownHeldFrames = 0;

        }

        /// <summary>
        /// Keeps hex1 to hex3 following their cells when other code moves a hexagon to a new cell
        /// object; the comparison is by reference.
        /// </summary>
        public void NotifyHexagonGridPositionChange(Hexagon oldPosition, Hexagon newPosition)
        {
            if (oldPosition == hex1)
                hex1 = newPosition;
            if (oldPosition == hex2)
                hex2 = newPosition;
            if (oldPosition == hex3)
                hex3 = newPosition;
        }

        #region Gameboard Dynamic Size Resize Methods


        /// <summary>
        /// True when every piece's column lies in the range from ColumnsDisabledLeft up to, but not
        /// including, width minus ColumnsDisabledRight. Example: width 10 with 1 column disabled on
        /// the left and 2 on the right allows columns 1 to 7, so a piece in column 8 blocks the
        /// resize. It reads all three pieces, so a group must exist.
        /// </summary>
        public bool CanBeResizedTo(GameBoardResize resizeTo)
        {
            int maxX = grid.GetLength(0);
            if (hex1.XOrdinal >= resizeTo.ColumnsDisabledLeft && hex2.XOrdinal >= resizeTo.ColumnsDisabledLeft &&
                hex3.XOrdinal >= resizeTo.ColumnsDisabledLeft
                && hex1.XOrdinal < maxX - resizeTo.ColumnsDisabledRight && hex2.XOrdinal < maxX - resizeTo.ColumnsDisabledRight &&
                hex3.XOrdinal < maxX - resizeTo.ColumnsDisabledRight)
                return true;

            return false;
        }


        #endregion

        /// <summary>
        /// Moves the group one column left. In this grid a column step also shifts the row index by
        /// one: up (Y - 1) when hex1's VerticleOffset is -43 or lower, otherwise down (Y + 1).
        /// hex1's offset decides the branch for all three pieces.
        /// </summary>
        public void TryMoveLeft()
        {
            if(AreAnyPiecesNull())
                return;

            int maxY = grid.GetLength(1);

            //If any spot is on the first column do not move left
            if (hex1.XOrdinal <= gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft ||
                hex2.XOrdinal <= gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft ||
                hex3.XOrdinal <= gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft )
            {
                //break if one or more of the pieces is on the edge already
                return;
            }

            bool isColumnX1 = false;
            // Example: an offset of -43 gives -43 + 43 = 0, so the row-up branch is taken; an
            // offset of 0 gives 43 and the row-down branch.
            if (hex1.VerticleOffset + 43 <= 0)
            {
                isColumnX1 = true;
            }

            if (isColumnX1)
            {
                // The row-up branch needs Y of at least 1 for every piece, and the row-down branch
                // needs Y + 1 below the grid height, so each target index stays inside the grid.
                if (hex1.YOrdinal <= 0 || hex2.YOrdinal <= 0 || hex3.YOrdinal <= 0)
                {
                    return; //Will cause out of range going to -1 on the y axis
                }
            }
            else
            {
                if (hex1.YOrdinal + 1 >= maxY || hex2.YOrdinal + 1 >= maxY || hex3.YOrdinal + 1 >= maxY)
                {
                    return; //Will cause out of range going past the end of the y axis
                }
            }

            //Before modifying hexagon tiles requested to move, check each target tile if it contains a tile
            //and if it is not the tile needed to be moved, IE-its another tile,
            //abort the move instead of allowing it and destroying the other tile.
            Hexagon hex1Replacement = new Hexagon(-1, -1);
            Hexagon hex2Replacement = new Hexagon(-1, -1);
            Hexagon hex3Replacement = new Hexagon(-1, -1);
            Hexagon hex1Target; 
            Hexagon hex2Target; 
            Hexagon hex3Target;

            // A target can be one of the group's own cells. Moving left on the row-down branch
            // sends hex3 from (x + 1, y + 1) to (x, y + 2), which is hex2's current cell, so only
            // cells occupied by other blocks abort the move.
            if (isColumnX1)
            {
                hex1Target = grid[hex1.XOrdinal - 1, hex1.YOrdinal - 1];
                hex2Target = grid[hex2.XOrdinal - 1, hex2.YOrdinal - 1];
                hex3Target = grid[hex3.XOrdinal - 1, hex3.YOrdinal - 1];
            }
            else
            {
                hex1Target = grid[hex1.XOrdinal - 1, hex1.YOrdinal + 1];
                hex2Target = grid[hex2.XOrdinal - 1, hex2.YOrdinal + 1];
                hex3Target = grid[hex3.XOrdinal - 1, hex3.YOrdinal + 1];
            }

            if (!hex1Target.IsEmpty && hex1Target != hex2 && hex1Target != hex3)
            {
                return;
            }
            if (!hex2Target.IsEmpty && hex2Target != hex1 && hex2Target != hex3)
            {
                return;
            }
            if (!hex3Target.IsEmpty && hex3Target != hex1 && hex3Target != hex2)
            {
                return;
            }




            // Order matters: all three pieces are copied out and cleared before any target is
            // written, because a target may be another piece's old cell. Writing first and
            // clearing afterwards would wipe a piece that had just moved in.
            hex1Replacement.ClonePropertiesFrom(hex1);
            hex2Replacement.ClonePropertiesFrom(hex2);
            hex3Replacement.ClonePropertiesFrom(hex3);

            hex1.Clear();
            hex2.Clear();
            hex3.Clear();

            // The extra argument is +43 on the row-up branch and -43 on the row-down branch, the
            // same 43 used in the branch test.
            if (isColumnX1)
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, (43));
                hex2Target.ClonePropertiesFrom(hex2Replacement, (43));
                hex3Target.ClonePropertiesFrom(hex3Replacement, (43));
            }
            else
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, (0 - 43));
                hex2Target.ClonePropertiesFrom(hex2Replacement, (0 - 43));
                hex3Target.ClonePropertiesFrom(hex3Replacement, (0 - 43));
            }

            // Repoint to the new cells; the old ones are now cleared.
            hex1 = hex1Target;
            hex2 = hex2Target;
            hex3 = hex3Target;

            AppliedLeft = true;
        }

        /// <summary>
        /// Mirror of TryMoveLeft with X + 1 targets. Example: width 10 with 1 column disabled on
        /// the right and a piece in column 8 gives 9 &gt;= 9, so the move is refused and column 9
        /// is never entered.
        /// </summary>
        public void TryMoveRight()
        {
            if (AreAnyPiecesNull())
                return;

            int maxX = grid.GetLength(0);
            int maxY = grid.GetLength(1);


            //If any spot is on the last column do not move right
            if (hex1.XOrdinal + 1 >= maxX - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight||
                hex2.XOrdinal + 1 >= maxX - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight ||
                hex3.XOrdinal + 1 >= maxX - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight)
            {
                //break if one or more of the pieces is on the edge already
                return;
            }

            bool isColumnX1 = false;
            if (hex1.VerticleOffset + 43 <= 0)
            {
                isColumnX1 = true;
            }

            if (isColumnX1)
            {
                if (hex1.YOrdinal <= 0 || hex2.YOrdinal <= 0 || hex3.YOrdinal <= 0)
                {
                    return; //Will cause out of range going to -1 on the y axis
                }
            }
            else
            {
                if (hex1.YOrdinal + 1 >= maxY || hex2.YOrdinal + 1 >= maxY || hex3.YOrdinal + 1 >= maxY)
                {
                    return; //Will cause out of range going past the end of the y axis
                }
            }

            //Before modifying hexagon tiles requested to move, check each target tile if it contains a tile
            //and if it is not the tile needed to be moved, IE-its another tile,
            //abort the move instead of allowing it and destroying the other tile.
            Hexagon hex1Replacement = new Hexagon(-1, -1);
            Hexagon hex2Replacement = new Hexagon(-1, -1);
            Hexagon hex3Replacement = new Hexagon(-1, -1);
            Hexagon hex1Target;
            Hexagon hex2Target;
            Hexagon hex3Target;

            // Uses the same row-up or row-down choice as TryMoveLeft, so all three pieces shift by
            // the same diagonal.
            if (isColumnX1)
            {
                hex1Target = grid[hex1.XOrdinal + 1, hex1.YOrdinal - 1];
                hex2Target = grid[hex2.XOrdinal + 1, hex2.YOrdinal - 1];
                hex3Target = grid[hex3.XOrdinal + 1, hex3.YOrdinal - 1];
            }
            else
            {
                hex1Target = grid[hex1.XOrdinal + 1, hex1.YOrdinal + 1];
                hex2Target = grid[hex2.XOrdinal + 1, hex2.YOrdinal + 1];
                hex3Target = grid[hex3.XOrdinal + 1, hex3.YOrdinal + 1];
            }

            if (!hex1Target.IsEmpty && hex1Target != hex2 && hex1Target != hex3)
            {
                return;
            }
            if (!hex2Target.IsEmpty && hex2Target != hex1 && hex2Target != hex3)
            {
                return;
            }
            if (!hex3Target.IsEmpty && hex3Target != hex1 && hex3Target != hex2)
            {
                return;
            }


            // Follows the same copy-out, clear, then write order as TryMoveLeft, for the same
            // overlap reason.
            hex1Replacement.ClonePropertiesFrom(hex1);
            hex2Replacement.ClonePropertiesFrom(hex2);
            hex3Replacement.ClonePropertiesFrom(hex3);

            hex1.Clear();
            hex2.Clear();
            hex3.Clear();

            if (isColumnX1)
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, (43));
                hex2Target.ClonePropertiesFrom(hex2Replacement, (43));
                hex3Target.ClonePropertiesFrom(hex3Replacement, (43));
            }
            else
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, (0-43));
                hex2Target.ClonePropertiesFrom(hex2Replacement, (0-43));
                hex3Target.ClonePropertiesFrom(hex3Replacement, (0-43));
            }

            hex1 = hex1Target;
            hex2 = hex2Target;
            hex3 = hex3Target;

            AppliedRight = true;
        }

        /// <summary>
        /// Mirrors the group: hex1 and hex2 move one column toward hex3's side, and hex3 moves one
        /// column the other way, all with the same row shift as a move. Example: PointsRight with
        /// hex1 and hex2 in column 4 and hex3 in column 5 ends with hex1 and hex2 in column 5 and
        /// hex3 in column 4, which is PointsLeft.
        /// </summary>
        public void TryFlipHorizontal()
        {
            if (AreAnyPiecesNull())
                return;

            int maxY = grid.GetLength(1);

            bool isColumnX1 = false;
            if (hex1.VerticleOffset + 43 <= 0)
            {
                isColumnX1 = true;
            }

            if (isColumnX1)
            {
                if (hex1.YOrdinal <= 0 || hex2.YOrdinal <= 0 || hex3.YOrdinal <= 0)
                {
                    return; //Will cause out of range going to -1 on the y axis
                }
            }
            else
            {
                if (hex1.YOrdinal + 1 >= maxY || hex2.YOrdinal + 1 >= maxY || hex3.YOrdinal + 1 >= maxY)
                {
                    return; //Will cause out of range going past the end of the y axis
                }
            }

            //Before modifying hexagon tiles requested to move, check each target tile if it contains a tile
            //and if it is not the tile needed to be moved or our tiles, IE-its another tile,
            //abort the move instead of allowing it and destroying the other tile.
            Hexagon hex1Replacement = new Hexagon(-1, -1);
            Hexagon hex2Replacement = new Hexagon(-1, -1);
            Hexagon hex3Replacement = new Hexagon(-1, -1);
            Hexagon hex1Target;
            Hexagon hex2Target;
            Hexagon hex3Target;

            // The column direction of each piece comes from currentGroupType. PointsLeft means
            // hex3 is left of the others, so hex1 and hex2 go left and hex3 goes right;
            // PointsRight is the reverse.
            if (isColumnX1)
            {
                if (currentGroupType == GroupType.PointsLeft)
                {
                    hex1Target = grid[hex1.XOrdinal - 1, hex1.YOrdinal - 1];
                    hex2Target = grid[hex2.XOrdinal - 1, hex2.YOrdinal - 1];
                    hex3Target = grid[hex3.XOrdinal + 1, hex3.YOrdinal - 1];
                }
                else
                {
                    hex1Target = grid[hex1.XOrdinal + 1, hex1.YOrdinal - 1];
                    hex2Target = grid[hex2.XOrdinal + 1, hex2.YOrdinal - 1];
                    hex3Target = grid[hex3.XOrdinal - 1, hex3.YOrdinal - 1];
                }
            }
            else
            {
                if (currentGroupType == GroupType.PointsLeft)
                {
                    hex1Target = grid[hex1.XOrdinal - 1, hex1.YOrdinal + 1];
                    hex2Target = grid[hex2.XOrdinal - 1, hex2.YOrdinal + 1];
                    hex3Target = grid[hex3.XOrdinal + 1, hex3.YOrdinal + 1];
                }
                else
                {
                    hex1Target = grid[hex1.XOrdinal + 1, hex1.YOrdinal + 1];
                    hex2Target = grid[hex2.XOrdinal + 1, hex2.YOrdinal + 1];
                    hex3Target = grid[hex3.XOrdinal - 1, hex3.YOrdinal + 1];
                }
            }

            // In a flip, hex3's target is often hex2's old cell (PointsRight on the row-down
            // branch sends it to (x, y + 2)), which is why the group's own cells are let through.
            if (!hex1Target.IsEmpty && hex1Target != hex2 && hex1Target != hex3)
            {
                return;
            }
            if (!hex2Target.IsEmpty && hex2Target != hex1 && hex2Target != hex3)
            {
                return;
            }
            if (!hex3Target.IsEmpty && hex3Target != hex1 && hex3Target != hex2)
            {
                return;
            }

            // Copies out, clears, then writes, so cells shared between the old and new positions
            // are not lost.
            hex1Replacement.ClonePropertiesFrom(hex1);
            hex2Replacement.ClonePropertiesFrom(hex2);
            hex3Replacement.ClonePropertiesFrom(hex3);

            hex1.Clear();
            hex2.Clear();
            hex3.Clear();

            if (isColumnX1)
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, 43);
                hex2Target.ClonePropertiesFrom(hex2Replacement, 43);
                hex3Target.ClonePropertiesFrom(hex3Replacement, 43);
            }
            else
            {
                hex1Target.ClonePropertiesFrom(hex1Replacement, -43);
                hex2Target.ClonePropertiesFrom(hex2Replacement, -43);
                hex3Target.ClonePropertiesFrom(hex3Replacement, -43);
            }

            hex1 = hex1Target;
            hex2 = hex2Target;
            hex3 = hex3Target;

            //Once flip is complete the group type must be saved - this bool is inversed,
            //current PointsLeft == PointsRight and current PointsRight == PointsLeft
            if (currentGroupType == GroupType.PointsLeft)
            {
                // The new type describes the shape after the flip; leaving it unchanged would make
                // the next flip and the rotations use the wrong mapping.
                currentGroupType = GroupType.PointsRight;
            }
            else
            {
                currentGroupType = GroupType.PointsLeft;
            }


            AppliedFlip = true;
        }

        /// <summary>
        /// True between a landing and the next spawn, or after a failed spawn; every control method
        /// returns early in that case.
        /// </summary>
        protected bool AreAnyPiecesNull()
        {
            return (hex1 == null || hex2 == null || hex3 == null);
        }

        /// <summary>
        /// Rotation changes no cells; it cycles the three pieces' properties among the fixed cells.
        /// For PointsLeft, hex1 takes hex3's properties, hex2 takes hex1's and hex3 takes hex2's;
        /// for PointsRight the cycle runs the other way.
        /// </summary>
        public void RotateClockwise()
        {
            if (AreAnyPiecesNull()) 
                return;

            // The buffers are needed because hex1 is overwritten before its old contents are
            // handed to another cell.
            hex1Buffer.ClonePropertiesFrom(hex1);
            hex2Buffer.ClonePropertiesFrom(hex2);
            hex3Buffer.ClonePropertiesFrom(hex3);


            if (currentGroupType == GroupType.PointsLeft)
            {
                hex1.ClonePropertiesFrom(hex3Buffer);
                hex2.ClonePropertiesFrom(hex1Buffer);
                hex3.ClonePropertiesFrom(hex2Buffer);
            }
            else //(GroupType.PointsRight)
            {
                hex1.ClonePropertiesFrom(hex2Buffer);
                hex2.ClonePropertiesFrom(hex3Buffer);
                hex3.ClonePropertiesFrom(hex1Buffer);
            }
            AppliedRotateClockwise = true;
        }
       
        /// <summary>
        /// Cycles in the opposite direction to RotateClockwise for the same group type, so running
        /// one after the other puts each piece's properties back in its starting cell.
        /// </summary>
        public void RotateCounterClockwise()
        {
            if (AreAnyPiecesNull()) 
                return;

            hex1Buffer.ClonePropertiesFrom(hex1);
            hex2Buffer.ClonePropertiesFrom(hex2);
            hex3Buffer.ClonePropertiesFrom(hex3);


            if (currentGroupType == GroupType.PointsLeft)
            {
                hex1.ClonePropertiesFrom(hex2Buffer);
                hex2.ClonePropertiesFrom(hex3Buffer);
                hex3.ClonePropertiesFrom(hex1Buffer);
            }
            else //(GroupType.PointsRight)
            {
                hex1.ClonePropertiesFrom(hex3Buffer);
                hex2.ClonePropertiesFrom(hex1Buffer);
                hex3.ClonePropertiesFrom(hex2Buffer);
            }
            AppliedRotateCounterClockwise = true;
        }

        /// <summary>
        /// Hands the turn over through the active player manager; it is called on every landing.
        /// </summary>
        public void NextPlayer()
        {
            activePlayerIndexManager.NotifyTurnComplete();
        }

        /// <summary>
        /// Runs once per frame. It resets the Applied flags, follows the active player, and updates
        /// the hold counters from the left stick (beyond 0.85 in magnitude) or the D-pad, then
        /// applies actions unless the group is frozen. The previous state is stored at the end in
        /// every case, so button edges are measured across frames even while frozen.
        /// </summary>
        public virtual void Update()
        {
            AppliedLeft = false;
            AppliedRight = false;
            AppliedFlip = false;
            AppliedRotateClockwise = false;
            AppliedRotateCounterClockwise = false;

            currentPlayerIndex = activePlayerIndexManager.ActivePlayerIndex;

            // When the turn passes to another gamepad, the stored state belongs to a different
            // controller, so it is reset before any comparison.
            if (currentPlayerIndex != previousPlayerIndex)
            {
                ClearPlayerIndexData();
            }

            previousPlayerIndex = currentPlayerIndex;

            currentState = GamePad.GetState(currentPlayerIndex);

            // The stick and the D-pad count as the same direction; either one keeps the counter
            // rising.
            if (currentState.ThumbSticks.Left.X < -0.85f || currentState.DPad.Left == ButtonState.Pressed)
            {
                LeftHeldFrames++;
            }
            else
            {
                LeftHeldFrames = 0;
            }


            if (currentState.ThumbSticks.Left.X > 0.85f || currentState.DPad.Right == ButtonState.Pressed)
            {
                RightHeldFrames++;
            }
            else
            {
                RightHeldFrames = 0;
            }


            if (currentState.ThumbSticks.Left.Y < -0.85f || currentState.DPad.Down == ButtonState.Pressed)
            {
                DownHeldFrames++;
            }
            else
            {
                DownHeldFrames = 0;
            }




            if (!isFrozen)
            {
                // Down acts only on the first held frame, so holding it performs one hard drop.
                if (DownHeldFrames == 1)
                {
                    TryDropPieces();
                }

                // Auto-repeat gives a move on the first frame, nothing for frames 2 to 9, then a
                // move on every even frame from 10. Example: holding for 14 frames moves on frames
                // 1, 10, 12 and 14.
                if (LeftHeldFrames == 1)
                {
                    TryMoveLeft();
                }
                else if (LeftHeldFrames >= 10 && LeftHeldFrames % 2 == 0)
                {
                    TryMoveLeft();
                }

                if (RightHeldFrames == 1)
                {
                    TryMoveRight();
                }
                else if (RightHeldFrames >= 10 && RightHeldFrames % 2 == 0)
                {
                    TryMoveRight();
                }

                // Face buttons act only on the frame they change from released to pressed, so
                // holding A rotates once.
                if (previousGamePadState != currentState)
                {
                    if (currentState.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        RotateCounterClockwise();
                    }

                    if (currentState.Buttons.B == ButtonState.Pressed && previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        RotateClockwise();
                    }

                    if (currentState.Buttons.X == ButtonState.Pressed && previousGamePadState.Buttons.X == ButtonState.Released)
                    {
                        TryFlipHorizontal();
                    }

                    // Y only writes an empty line to the console, on its press edge.
                    if (currentState.Buttons.Y == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.Y == ButtonState.Released)
                        {
                            Console.WriteLine();
                            
                        }
                    }
                }
            }

            // Stored after all checks so the next frame's edge tests compare against this frame.
            previousGamePadState = currentState;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// random.Next(1, 4) yields 1, 2 or 3, so the color value 0 is never chosen.
        /// </summary>
        private Hexagon.Colors GetRandomColor()
        {
            return (Hexagon.Colors)( random.Next(1,4));
        }

        /// <summary>
        /// Places a new group at the drop column after applying any pending board resize, so the
        /// column is computed against the resized board. If any of the three spawn cells is
        /// occupied, the board is set inactive and no group is created.
        /// </summary>
        public virtual void AddNewUserControlledHexagonGroup()
        {
            bool applyVerticleOffset;

            gameBoard.ProcessGameBoardResize();

            Entities.Ordinal2d dropColumnOrdinal;
            if (allowAutomaticReposition)
            {
                dropColumnOrdinal = GetDynamicDropColumnOrdinal(out applyVerticleOffset);
            }
            else
            {
                dropColumnOrdinal = GetStaticDropColumnOrdinal(out applyVerticleOffset);
            }
            
            // Checks (x, y), (x, y + 2) and (x + 1, y + 1), the same three cells that then receive
            // hex1, hex2 and hex3.
            if (!(grid[dropColumnOrdinal.Dimension1, dropColumnOrdinal.Dimension2].IsEmpty &&
                grid[dropColumnOrdinal.Dimension1, dropColumnOrdinal.Dimension2+2].IsEmpty
                && grid[dropColumnOrdinal.Dimension1+1, dropColumnOrdinal.Dimension2 +1].IsEmpty))
            {
                gameBoard.IsActive = false;
                return;
            }

            currentGroupType = GroupType.PointsRight;

            hex1 = grid[dropColumnOrdinal.Dimension1, dropColumnOrdinal.Dimension2];
            hex1.SetColor(h1ColorNext);
            hex1.FramesToDelay = framesToDelay;
            // Each piece has a 5 percent chance to be ultra, but hex2 and hex3 can only become
            // ultra if no earlier piece is, so a group has at most one ultra piece.
            if (random.Next(0, 100) < 5)
            {
                hex1.IsUltra = true;
            }

            hex2 = grid[dropColumnOrdinal.Dimension1, dropColumnOrdinal.Dimension2+2];
            hex2.SetColor(h2ColorNext);
            hex2.FramesToDelay = framesToDelay;
            if (random.Next(0, 100) < 5 && !hex1.IsUltra)
            {
                hex2.IsUltra = true;
            }

            hex3 = grid[dropColumnOrdinal.Dimension1 + 1, dropColumnOrdinal.Dimension2 + 1];
            hex3.SetColor(h3ColorNext);
            hex3.FramesToDelay = framesToDelay;
            if (random.Next(0, 100) < 5 && !hex1.IsUltra && !hex2.IsUltra)
            {
                hex3.IsUltra = true;
            }
            
            // Even drop columns start at row 2 with a -43 offset and are marked falling; odd
            // columns start at row 1 with no offset, following the half-row stagger between
            // columns.
            if (applyVerticleOffset)
            {
                hex1.VerticleOffset -= 43;
                hex1.IsFalling = true;
                hex2.VerticleOffset -= 43;
                hex2.IsFalling = true;
                hex3.VerticleOffset -= 43;
                hex3.IsFalling = true;
            }

            hex1.IsUnderUserControl = true;
            hex2.IsUnderUserControl = true;
            hex3.IsUnderUserControl = true;

            // Rolled after the current colors were applied, so the ColorNext fields now describe
            // the following group.
            SetNextHexagonColors();

            // A group that spawns while another manager's controlled pieces are in the top rows is
            // frozen instead of starting, and input is ignored until UnFreeze.
            if (!CanCooperativeUserControlManagerSafelyStart())
            {
                Freeze();
            }
        }

        private void SetNextHexagonColors()
        {
            h1ColorNext = GetRandomColor();
            h2ColorNext = GetRandomColor();
            h3ColorNext = GetRandomColor();
        }

        /// <summary>
        /// Moves one piece down one cell in its column (row + 2) and updates the reference passed
        /// in. It returns false at the grid bottom, where the offset is set to 0, or when the cell
        /// below is occupied, where the piece takes that cell's offset.
        /// </summary>
        private bool TryDropPiece1Position(ref Hexagon hex)
        {
            Hexagon next = null;

            // A row beyond the grid leaves next null, which counts as the floor.
            if (hex.YOrdinal + 2 < grid.GetLength(1))
            {
                next = grid[hex.XOrdinal, hex.YOrdinal + 2];    
            }

            if (next == null)
            {
                hex.VerticleOffset = 0;
                return false;
            }
            else
            {
                if (next.IsEmpty)
                {
                    next.ClonePropertiesFrom(hex);
                    hex.Clear();

                    hex = next;
                    return true;
                }
                else
                {
                    hex.VerticleOffset = next.VerticleOffset;
                    return false;
                }
            }
            
        }

        /// <summary>
        /// Hard drop: each piece falls as far as it can, one cell per loop pass. Nothing moves if
        /// the column below any piece holds another manager's controlled block.
        /// </summary>
        protected void TryDropPieces()
        {
            if (AreAnyPiecesNull())
            {
                return;
            }

            if (!CanSafelyDropAllHexagonsWithoutHittingCooperativeUserControlsBlocks())
                return;

            // hex2 sits two rows below hex1 in the same column, so it must fall first; dropping
            // hex1 first would stop it at once on hex2. hex3 is in the other column and falls on
            // its own.
            while (TryDropPiece1Position(ref hex2))
            {}

            while (TryDropPiece1Position(ref hex1))
            {}

            while (TryDropPiece1Position(ref hex3))
            {}
        }

        /// <summary>
        /// Centres the spawn in the enabled columns. Example: width 10 with 1 column disabled on
        /// each side gives usedSize 8 and column 8 / 2 + 1 - 1 = 4; usedSize 7 with 1 disabled on
        /// the left gives (7 + 1) / 2 + 1 - 1 = 4.
        /// </summary>
        private Entities.Ordinal2d GetDynamicDropColumnOrdinal(out bool applyVerticleOffset)
        {
            Entities.Ordinal2d output = new Entities.Ordinal2d();

            int usedSize = gameBoard.grid.GetLength(0) - gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft
                - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight;

            if (usedSize % 2 == 0)
            {
                output.Dimension1 = (usedSize / 2) + gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft - 1;
            }
            else
            {
                output.Dimension1 = ((usedSize + 1)/2) + gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft - 1;
            }
            
            // Even column: row 2 with the upward offset; odd column: row 1 without it.
            if (output.Dimension1 % 2 == 0)
            {
                output.Dimension2 = 2;
                applyVerticleOffset = true;
            }
            else
            {
                output.Dimension2 = 1;
                applyVerticleOffset = false;
            }

            return output;
        }

        /// <summary>
        /// Uses the same row rule as the dynamic version, applied to the fixed start column.
        /// </summary>
        private Entities.Ordinal2d GetStaticDropColumnOrdinal(out bool applyVerticleOffset)
        {
            Entities.Ordinal2d output = new Entities.Ordinal2d();

            output.Dimension1 = startPositionOrdinalX;

            if (output.Dimension1 % 2 == 0)
            {
                output.Dimension2 = 2;
                applyVerticleOffset = true;
            }
            else
            {
                output.Dimension2 = 1;
                applyVerticleOffset = false;
            }

            return output;
        }

        /// <summary>
        /// True only if the columns below all three pieces are clear of other managers' controlled
        /// blocks.
        /// </summary>
        private bool CanSafelyDropAllHexagonsWithoutHittingCooperativeUserControlsBlocks()
        {
            if (CanSafelyDropWithoutHittingCooperativeUserControlsBlocks(hex1) &&
                CanSafelyDropWithoutHittingCooperativeUserControlsBlocks(hex2) &&
                CanSafelyDropWithoutHittingCooperativeUserControlsBlocks(hex3))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Walks down the piece's column two rows at a time to the grid bottom. Settled blocks that
        /// are not under control are passed over; only a controlled cell that is not hex1, hex2 or
        /// hex3 returns false. Reaching the bottom returns true.
        /// </summary>
        private bool CanSafelyDropWithoutHittingCooperativeUserControlsBlocks(Hexagon hexagon)
        {
            int oX = hexagon.XOrdinal;
            int oY = hexagon.YOrdinal;

            Hexagon nextHex;
            do
            {
                nextHex = null;
                oY = oY + 2;
                if (oY < grid.GetLength(1))
                {
                    nextHex = grid[oX, oY];
                }


                if (nextHex == null)
                {
                    return true;
                }
            } while (!nextHex.IsUnderUserControl || nextHex == hex1 || nextHex == hex2 || nextHex == hex3);
            return false;
        }

        /// <summary>
        /// Scans the top 8 rows of every column for a non-empty controlled cell that is not part of
        /// this group. Any such cell in rows 0 to 6 blocks the start; one in row 7 blocks only
        /// while its VerticleOffset is -43 or lower.
        /// </summary>
        private bool CanCooperativeUserControlManagerSafelyStart()
        {
            int checkLineToY = 8;
            int checkLineToX = grid.GetLength(0);

            for (int y = 0; y < checkLineToY; y++)
            {
                for (int x = 0; x < checkLineToX; x++)
                {
                    if (grid[x, y] != null && grid[x, y].IsUnderUserControl && !grid[x, y].IsEmpty)
                    {
                        if (!(grid[x, y] == hex1 || grid[x, y] == hex2 || grid[x, y] == hex3))
                        {
                            // Example: another group's piece in row 7 with offset -43 blocks the
                            // start; with offset 0 it does not.
                            if (y < checkLineToY-1)
                            {
                                return false;
                            }
                            else if (y == checkLineToY-1 && grid[x, y].VerticleOffset <= -(43))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Returns whichever of the three pieces' positions GetHighestValue picks. With no group it
        /// returns a fresh value without setting IsValid, while the three filled values below set
        /// IsValid to true.
        /// </summary>
        public YOrdinalAndVerticleOffset GetHighestYOrdinalAndVerticleOffset()
        {
            //If any of the hexagons are empty, return error
            if (hex1 == null || hex2 == null || hex3 == null)
            {
                return new YOrdinalAndVerticleOffset();
            }

            YOrdinalAndVerticleOffset hex1Pos = new YOrdinalAndVerticleOffset
            {
                YOrdinal = hex1.YOrdinal,
                VerticleOffset = hex1.VerticleOffset,
                IsValid = true
            };

            YOrdinalAndVerticleOffset hex2Pos = new YOrdinalAndVerticleOffset
            {
                YOrdinal = hex2.YOrdinal,
                VerticleOffset = hex2.VerticleOffset,
                IsValid = true
            };

            YOrdinalAndVerticleOffset hex3Pos = new YOrdinalAndVerticleOffset
            {
                YOrdinal = hex3.YOrdinal,
                VerticleOffset = hex3.VerticleOffset,
                IsValid = true
            };

            return YOrdinalAndVerticleOffset.GetHighestValue(hex1Pos, hex2Pos, hex3Pos);
        }

        /// <summary>
        /// Public twin of CanCooperativeUserControlManagerSafelyStart that skips cells frozen in
        /// place, so groups frozen at the top do not block each other.
        /// </summary>
        public bool CanCooperativeUserControlManagerSafelyStartExcludingOtherFrozenManagers()
        {
            int checkLineToY = 8;
            int checkLineToX = grid.GetLength(0);

            for (int y = 0; y < checkLineToY; y++)
            {
                for (int x = 0; x < checkLineToX; x++)
                {
                    if (grid[x, y] != null && grid[x, y].IsUnderUserControl && !grid[x, y].IsEmpty && !(grid[x,y].IsFrozenInPlace))
                    {
                        if (!(grid[x, y] == hex1 || grid[x, y] == hex2 || grid[x, y] == hex3))
                        {
                            if (y < checkLineToY - 1)
                            {
                                return false;
                            }
                            else if (y == checkLineToY - 1 && grid[x, y].VerticleOffset <= -(43))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the drop position to screen pixels: X is scaled by 75 and the row by 43, then
        /// the board origin is added. Example: Dimension2 = 2 with the offset flag gives 2 * 43 -
        /// 43 = 43 px below the origin.
        /// </summary>
        public Ordinal2d GetOnScreenPosition()
        {
            bool shouldApplyNegativeVerticleOffset;
            Ordinal2d pixelPosition;

            if (allowAutomaticReposition)
            {
                pixelPosition = GetDynamicDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }
            else
            {
                pixelPosition = GetStaticDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }

            //Hopefully I dont need 43s for the y axis becaues the height is doubled

            pixelPosition.X = pixelPosition.X*75 + gameBoard.OnScreenPositionX; //75 = width of hexagon - any overlap
            pixelPosition.Y = pixelPosition.Dimension2*43 + gameBoard.OnScreenPositionY; //43 = verticle offset - also the hexagon

            if (shouldApplyNegativeVerticleOffset) 
                pixelPosition.Y -= 43; //The 43 is because of verticle offset

            return pixelPosition;
        }

        /// <summary>
        /// Draws the 195 by 192 launch pad texture at the drop position, 10 px up and left of the
        /// cell's pixel position, and raised by 43 px on even columns. Example: column 4 gives X =
        /// 300 + OnScreenPositionX - 10.
        /// </summary>
        public void DrawHexStartBackground(SpriteBatch spriteBatch)
        {
            bool shouldApplyNegativeVerticleOffset;
            Ordinal2d pixelPosition;

            if (allowAutomaticReposition)
            {
                pixelPosition = GetDynamicDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }
            else
            {
                pixelPosition = GetStaticDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }


            Rectangle rectangle = new Rectangle();
            rectangle.Width = 195;
            rectangle.Height = 192;

            rectangle.X = pixelPosition.Dimension1 * 75 + gameBoard.OnScreenPositionX - 10;

            //Hopefully I dont need 43s for the y axis becaues the height is doubled
            rectangle.Y = pixelPosition.Dimension2 * 43 + gameBoard.OnScreenPositionY - 10; //43 = verticle offset - also the hexagon

            if (shouldApplyNegativeVerticleOffset)
                rectangle.Y = rectangle.Y - 43; //The 43 is because of verticle offset


            spriteBatch.Draw(TextureLibrary.HexagonLaunchPad, rectangle, Color.White);
        }

        /// <summary>
        /// Overlay drawn only while frozen. It uses the same rectangle as the launch pad, then cuts
        /// off its top at the line below the highest unfrozen position, trimming destination and
        /// source by the same amount so the texture is not stretched.
        /// </summary>
        public void DrawCooperativeHexDelayOverlay(SpriteBatch spriteBatch)
        {
            if (!isFrozen)
                return;

            bool shouldApplyNegativeVerticleOffset;
            Ordinal2d pixelPosition;

            if (allowAutomaticReposition)
            {
                pixelPosition = GetDynamicDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }
            else
            {
                pixelPosition = GetStaticDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }

            Rectangle rectangle = new Rectangle();
            rectangle.Width = 195;
            rectangle.Height = 192;

            rectangle.X = pixelPosition.Dimension1 * 75 + gameBoard.OnScreenPositionX - 10;

            rectangle.Y = pixelPosition.Dimension2 * 43 + gameBoard.OnScreenPositionY - 10; //43 = verticle offset - also the hexagon

            if (shouldApplyNegativeVerticleOffset)
                rectangle.Y = rectangle.Y - 43; //The 43 is because of verticle offset
            
            // Example: YOrdinal 3, offset 0 and OnScreenPositionY 100 give cutAt 129 + 0 + 100 +
            // 43 = 272. With the pad at Y = 133 (Dimension2 = 2 with the offset), offsetAmount is
            // 139 and 53 px of the pad remain.
            int cutAt = (HighestNonFrozenVerticalPosition.YOrdinal) * 43 + (int)(HighestNonFrozenVerticalPosition.VerticleOffset) + gameBoard.OnScreenPositionY + 43;
            int offsetAmount = cutAt - rectangle.Y;
            rectangle.Y = rectangle.Y + offsetAmount;
            rectangle.Height = rectangle.Height - offsetAmount;

            // The source starts offsetAmount pixels into the texture, so the visible part is the
            // lower part of the full pad.
            Rectangle sourceRectangle = new Rectangle(0,offsetAmount,195,192 - offsetAmount);

            spriteBatch.Draw(TextureLibrary.HexagonLaunchPad, rectangle,sourceRectangle, Color.White);
        }

        /// <summary>
        /// Variant drawn only while frozen, which draws the full 195 by 192 wait texture over the
        /// launch pad without cutting; it draws nothing while that texture is not loaded.
        /// </summary>
        public void DrawCooperativeHexDelayOverlaySimple(SpriteBatch spriteBatch)
        {
            if (!isFrozen)
                return;

            if (TextureLibrary.CooperativeWait == null)
                return;

            bool shouldApplyNegativeVerticleOffset;
            Ordinal2d pixelPosition;

            if (allowAutomaticReposition)
            {
                pixelPosition = GetDynamicDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }
            else
            {
                pixelPosition = GetStaticDropColumnOrdinal(out shouldApplyNegativeVerticleOffset);
            }

            Rectangle rectangle = new Rectangle();
            rectangle.Width = 195;
            rectangle.Height = 192;

            rectangle.X = pixelPosition.Dimension1 * 75 + gameBoard.OnScreenPositionX - 10;

            //Hopefully I dont need 43s for the y axis becaues the height is doubled
            rectangle.Y = pixelPosition.Dimension2 * 43 + gameBoard.OnScreenPositionY - 10; //43 = verticle offset - also the hexagon

            if (shouldApplyNegativeVerticleOffset)
                rectangle.Y = rectangle.Y - 43; //The 43 is because of verticle offset



            Rectangle sourceRectangle = new Rectangle(0,0,195,192);


            spriteBatch.Draw(TextureLibrary.CooperativeWait, rectangle, sourceRectangle, Color.White);
        }

        #endregion

    }
}
