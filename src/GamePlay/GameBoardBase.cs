/*
 * Keeps a staggered hexagon grid that player and robot control managers also hold and change, and
 * supplies the board steps a subclass's Update can call: gravity, triangle matching, ultra clears,
 * all-clear detection and deletion. Pieces fall from the bottom row up, at most one cell per call.
 * Settled triangles of one color are marked, scored and counted toward the level. A separate pass
 * removes them afterwards, and the all-clear check has to run between the two because it reads the
 * marks. Column-disabling resizes are queued and applied only once every manager accepts the new
 * width. Drawing places cells on a 75-pixel column and 43-pixel row step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using FractureHD.GamePlay.OnScreenPoints;
using FractureHD.Entities;

namespace FractureHD.GamePlay
{
    /// <summary>
    /// Subclasses provide Update and the game-over check. Everything else works on the grid array,
    /// which the control managers receive by reference, so their moves and this class's gravity and
    /// matching act on the same cells.
    /// </summary>
    public abstract class GameBoardBase
    {
        /// <summary>
        /// Number of cleared pieces per level step. Level and LevelProgress divide by it, so 150
        /// cleared pieces means level 2.
        /// </summary>
        protected const int PiecesPerLevel = 150;
        /// <summary>
        /// Hidden cells above the visible board. Each cell spans two 43-pixel grid rows, so the
        /// background starts 3 × 2 = 6 grid rows down. That gives the +258 (6 × 43) pixel offset in
        /// the constructors and the y &gt;= 6 limit in DeployWipeAll.
        /// </summary>
        protected const int preGameboardRowCount = 3;
        protected readonly GameSystem gameSystem;
        protected readonly GameBoardBackground background;
        /// <summary>
        /// Draws the marker over the ultra piece picked in Draw.
        /// </summary>
        protected readonly SpecialPieceDisplay specialPieceDisplay = new SpecialPieceDisplay();
        /// <summary>
        /// Receives score popups from matching and ultra clears, each with a frame delay so they
        /// appear one after another.
        /// </summary>
        protected readonly PointsDisplayManager PointsDisplayManager = new PointsDisplayManager();
        /// <summary>
        /// Assigned by the subclass. MarkBlocksForDeletion and UltraClear call it without a null
        /// check, so it must be set before any matching runs.
        /// </summary>
        public ScoreManager ScoreManager;
        /// <summary>
        /// Pixels added to a falling piece's VerticleOffset on each ApplyGravity call once its
        /// delay has run out. SetFallSpeed changes it.
        /// </summary>
        protected float fallSpeed = 5f;



        protected int levelLastFrame = 1;
        private bool _isActive = true;
        protected readonly Random random = new Random();
        /// <summary>
        /// Rows are 43 pixels apart while each hexagon is 86 tall, so a column's cells sit on every
        /// other row. With 23 rows, even columns get 12 cells and odd columns 11.
        /// </summary>
        protected int numberOfRows = 23;

        /// <summary>
        /// A queued resize waits here until TryProcessGameBoardResize finds that every manager
        /// accepts it, or until ProcessGameBoardResize is called directly.
        /// </summary>
        protected bool hasPendingGameBoardResize;
        protected GameBoardResize pendingGameBoardResize;
        /// <summary>
        /// Columns disabled at each edge that are in force now. Clear and DeployWipeAll limit their
        /// column loops to the range between these two counts.
        /// </summary>
        public GameBoardResize CurrentGameBoardResize;
        /// <summary>
        /// Opponent board. When set, Level adds both boards' cleared counts, so both sides move up
        /// together.
        /// </summary>
        protected GameBoardBase BattlingGameBoard;
        /// <summary>
        /// Rises by three for each matched triangle and by one for each piece UltraClear sweeps.
        /// Drives Level and LevelProgress.
        /// </summary>
        public int NumberOfPiecesCleared = 0;

        /// <summary>
        /// Board origin in screen pixels. Every cell, popup and erasure position adds it.
        /// </summary>
        protected readonly int onScreenPositionX;
        protected readonly int onScreenPositionY;

        protected readonly int numberOfColumns;

        /// <summary>
        /// Indexed [column, row]. Slots off the stagger pattern stay null, so every loop checks for
        /// null before using a cell.
        /// </summary>
        public Hexagon[,] grid;

        /// <summary>
        /// Supplies the source rectangles and fade tint for the three piece colors in both drawing
        /// methods.
        /// </summary>
        protected readonly Skins.SkinManager skinManager;



        /// <summary>
        /// Each entry drives one controlled group on this grid. Players and robots share the list
        /// and receive the same gravity notifications and resize checks.
        /// </summary>
        public List<UserControlManagerBase> userControlledBlockManagers = new List<UserControlManagerBase>();

        public abstract void Update();
        protected abstract void CheckForGameOverStatus();

        public bool HasPendingGameBoardResize
        {
            get
            {
                return hasPendingGameBoardResize;
            }
        }

        /// <summary>
        /// Takes the concrete GameBoard type but stores it as the base type. In this class only
        /// Level reads it.
        /// </summary>
        public void RegisterBattlingGameBoard(GameBoard battlingGameBoard)
        {
            this.BattlingGameBoard = battlingGameBoard;
        }

        /// <summary>
        /// Integer division: 299 cleared on this board alone gives 1 + 299 / 150 = 2. With an
        /// opponent at 160, (299 + 160) / 150 = 3, so level 4.
        /// </summary>
        public int Level
        {
            get
            {
                if (BattlingGameBoard == null)
                    return 1 + NumberOfPiecesCleared / PiecesPerLevel;
                else
                    return 1 + (NumberOfPiecesCleared + BattlingGameBoard.NumberOfPiecesCleared) / PiecesPerLevel;
            }
        }

        /// <summary>
        /// Percentage through the current 150-piece band, worked out from this board's count alone
        /// even when an opponent is registered. For example, 225 cleared is level 2, band 150 to
        /// 300, so (225 - 150) / 150 × 100 = 50.
        /// </summary>
        public float LevelProgress
        {
            get
            {
                int currentLevel = 1 + NumberOfPiecesCleared / PiecesPerLevel;
                int numberOfPiecesClearedAtCurrentLevelStart = (currentLevel - 1) * PiecesPerLevel;
                int numberOfPiecesClearedAtCurrentLevelEnd = PiecesPerLevel * currentLevel;


                // Casting the numerator to float keeps the fraction. In integer arithmetic 75 /
                // 150 would give 0.
                float levelProgress = (float)(NumberOfPiecesCleared - numberOfPiecesClearedAtCurrentLevelStart) / (numberOfPiecesClearedAtCurrentLevelEnd - numberOfPiecesClearedAtCurrentLevelStart) * 100;
                return levelProgress;
            }

        }

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                this._isActive = value;
            }
        }

        public int OnScreenPositionX
        {
            get
            {
                return onScreenPositionX;
            }
        }

        public int OnScreenPositionY
        {
            get
            {
                return onScreenPositionY;
            }
        }

        /// <summary>
        /// Sets the fields the rest of the class relies on: origin, columns, grid, skin, current
        /// layout and background.
        /// </summary>
        public GameBoardBase(GameSystem gameSystem, int onScreenPositionX, int onScreenPositionY, int HexagonStartPositionOrdinalX, int HexagonStartPositionOrdinalY, int numberOfColumns, int columnsDisabledLeft, int columnsDisabledRight)
        {
            this.onScreenPositionX = onScreenPositionX;
            this.onScreenPositionY = onScreenPositionY;
            this.gameSystem = gameSystem;
            this.numberOfColumns = numberOfColumns;


            // numberOfColumns has to be assigned before this call, because CreateHexagonGrid sizes
            // the array from it. numberOfRows already holds 23 from its initializer.
            CreateHexagonGrid();
            skinManager = new Skins.SkinManager();

            CurrentGameBoardResize.ColumnsDisabledLeft = columnsDisabledLeft;
            CurrentGameBoardResize.ColumnsDisabledRight = columnsDisabledRight;

            // The background covers numberOfRows - 6 rows and starts 258 pixels lower, leaving the
            // six hidden grid rows at the top uncovered.
            background = new GameBoardBackground(this, onScreenPositionX, onScreenPositionY + 258, numberOfColumns, numberOfRows - preGameboardRowCount * 2, columnsDisabledLeft, columnsDisabledRight);

        }

        /// <summary>
        /// Builds the board exactly as the first constructor does, field for field.
        /// </summary>
        public GameBoardBase(GameSystem gameSystem, int onScreenPositionX, int onScreenPositionY, int HexagonStartPositionOrdinalX, int HexagonStartPositionOrdinalY, int numberOfColumns, int columnsDisabledLeft, int columnsDisabledRight, bool isrobot)
        {
            this.onScreenPositionX = onScreenPositionX;
            this.onScreenPositionY = onScreenPositionY;
            this.gameSystem = gameSystem;
            this.numberOfColumns = numberOfColumns;

            CreateHexagonGrid();
            skinManager = new Skins.SkinManager();

            CurrentGameBoardResize.ColumnsDisabledLeft = columnsDisabledLeft;
            CurrentGameBoardResize.ColumnsDisabledRight = columnsDisabledRight;

            background = new GameBoardBackground(this, onScreenPositionX, onScreenPositionY + 258, numberOfColumns, numberOfRows - preGameboardRowCount * 2, columnsDisabledLeft, columnsDisabledRight);

        }

        /// <summary>
        /// Gives every registered manager its first group, so AddPlayer and AddRobot must run
        /// first. A manager added after this call gets no group from it.
        /// </summary>
        public void StartGameBoard()
        {


            foreach (UserControlManagerBase manager in userControlledBlockManagers)
            {
                manager.AddNewUserControlledHexagonGroup();
            }
        }


        /// <summary>
        /// The manager is handed the grid array itself together with this board, so the cells it
        /// moves are the ones gravity and matching read.
        /// </summary>
        public void AddPlayer(PlayerIndex playerIndex, bool allowAutomaticReposition, int HexagonStartPositionOrdinalX)
        {
            UserControlManager userControlledBlockManager = new UserControlManager(HexagonStartPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, this);
            userControlledBlockManager.AddPlayer(playerIndex);
            userControlledBlockManagers.Add(userControlledBlockManager);

        }

        /// <summary>
        /// Works like AddPlayer, except that no PlayerIndex is attached and robotLevel goes to the
        /// robot manager.
        /// </summary>
        public void AddRobot(bool allowAutomaticReposition, int HexagonStartPositionOrdinalX, int robotLevel)
        {
            UserControlManagerRobot userControlledBlockManager = new UserControlManagerRobot(HexagonStartPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, this, robotLevel);
            userControlledBlockManagers.Add(userControlledBlockManager);
        }

        /// <summary>
        /// Ignored only when the request equals the current layout and nothing is pending. A
        /// pending request is otherwise overwritten: with current (1,1) and pending (2,2), queueing
        /// (1,1) replaces the pending value, so the later resize returns to (1,1).
        /// </summary>
        public void QueueGameBoardResize(int columnsDisabledLeft, int columnsDisabledRight)
        {
            if (columnsDisabledLeft == CurrentGameBoardResize.ColumnsDisabledLeft && columnsDisabledRight == CurrentGameBoardResize.ColumnsDisabledRight && hasPendingGameBoardResize == false)
                return;

            hasPendingGameBoardResize = true;
            pendingGameBoardResize.ColumnsDisabledLeft = columnsDisabledLeft;
            pendingGameBoardResize.ColumnsDisabledRight = columnsDisabledRight;
        }

        /// <summary>
        /// Meant to be called repeatedly. While any manager rejects the pending layout nothing
        /// changes and the request stays for the next call. With no managers registered, the resize
        /// goes through at once.
        /// </summary>
        public void TryProcessGameBoardResize()
        {
            if (hasPendingGameBoardResize == false)
                return;

            bool canResize = true;
            foreach (UserControlManagerBase userControlledBlockManager in userControlledBlockManagers)
            {
                if (userControlledBlockManager.CanBeResizedTo(pendingGameBoardResize) == false)
                {
                    canResize = false;
                    break;
                }
            }

            if (canResize)
                ProcessGameBoardResize();
        }

        /// <summary>
        /// Does not consult the managers, so calling it directly forces the pending layout even if
        /// a group would not fit.
        /// </summary>
        public void ProcessGameBoardResize()
        {
            if (hasPendingGameBoardResize == false)
                return;

            for (int columnOrdinal = 0; columnOrdinal < grid.GetLength(0); columnOrdinal++)
            {

                // Wipes the columns outside the new range. With 10 columns, left 2 and right 1,
                // columns 0, 1 and 9 are cleared.
                if (columnOrdinal < pendingGameBoardResize.ColumnsDisabledLeft || columnOrdinal >= (numberOfColumns - pendingGameBoardResize.ColumnsDisabledRight))
                    ClearColumn(columnOrdinal);
            }

            CurrentGameBoardResize.ColumnsDisabledLeft = pendingGameBoardResize.ColumnsDisabledLeft;
            CurrentGameBoardResize.ColumnsDisabledRight = pendingGameBoardResize.ColumnsDisabledRight;

            // The flag is cleared last, so QueueGameBoardResize's early exit now compares against
            // the layout just applied.
            hasPendingGameBoardResize = false;
        }

        /// <summary>
        /// Null slots off the stagger pattern are skipped, so each column clears only its 12 or 11
        /// real cells.
        /// </summary>
        protected void ClearColumn(int columnOrdinal)
        {
            for (int rowOrdinal = 0; rowOrdinal < numberOfRows; rowOrdinal++)
            {
                if (grid[columnOrdinal, rowOrdinal] != null)
                    grid[columnOrdinal, rowOrdinal].Clear();
            }
        }

        /// <summary>
        /// Detects a board-wide clear. It acts only when some piece is marked for deletion and no
        /// settled, uncontrolled piece of any of the three colors remains unmarked. Pieces still in
        /// a controlled group are ignored, so they never block it.
        /// </summary>
        protected void LaunchColorClearDisplay()
        {
            bool color1Exists = false;
            bool color2Exists = false;
            bool color3Exists = false;
            bool deleteExists = false;

            for (int x = 0; x < numberOfColumns; x++)
            {
                for (int y = 0; y < numberOfRows; y++)
                {
                    if (grid[x, y] != null && grid[x, y].Color != Hexagon.Colors.Empty && grid[x, y].IsUnderUserControl == false)
                    {
                        // A marked piece counts only as a deletion, even though it still carries a
                        // color, because the mark is tested first in this chain.
                        if (grid[x, y].IsMarkedForDeletion == true)
                            deleteExists = true;
                        else if (grid[x, y].Color == Hexagon.Colors.Color1)
                            color1Exists = true;
                        else if (grid[x, y].Color == Hexagon.Colors.Color2)
                            color2Exists = true;
                        else if (grid[x, y].Color == Hexagon.Colors.Color3)
                            color3Exists = true;

                        // Once all three colors have been seen an all-clear is impossible, so the
                        // scan stops early.
                        if (color1Exists && color2Exists && color3Exists)
                            return;
                    }
                }
            }

            // With no marks, nothing was cleared this frame, so an empty board on its own never
            // triggers the message.
            if (!deleteExists)
                return;

            if (color1Exists == false && color2Exists == false && color3Exists == false)
            {
                // Only launches erasure graphics. The marked pieces are still removed by the
                // normal ClearsBlocksMarkedForDeletion pass.
                DeployWipeAll();
                gameSystem.LEDDisplaySystem.SetMessage("All Clear!");
            }
        }



        /// <summary>
        /// Removes the ultra flag from settled pieces only. Pieces not at rest keep it until a
        /// later call finds them settled.
        /// </summary>
        protected void RemoveUltras()
        {
            for (int x = 0; x < numberOfColumns; x++)
            {
                for (int y = 0; y < numberOfRows; y++)
                {
                    if (grid[x, y] != null)
                    {
                        if (grid[x, y].IsAtRest)
                            grid[x, y].IsUltra = false;
                    }
                }
            }
        }

        /// <summary>
        /// Scans from the bottom row up, so a piece moved down lands in a row already visited and
        /// is not moved again in the same call. Each piece therefore descends at most one cell per
        /// call. Empty and frozen cells are left alone.
        /// </summary>
        protected void ApplyGravity()
        {
            for (int y = numberOfRows - 1; y >= 0; y--)
            {
                for (int x = 0; x < numberOfColumns; x++)
                {
                    if (grid[x, y] != null)
                    {
                        Hexagon currentHex = grid[x, y];

                        if (currentHex.IsEmpty == false && currentHex.IsFrozenInPlace == false)
                        {

                            Hexagon hexBelow = null;
                            // Because of the stagger, the cell directly below in the same column
                            // is two rows down. In the last two rows hexBelow stays null and the
                            // piece lands.
                            if (y + 2 < grid.GetLength(1))
                                hexBelow = grid[x, y + 2];

                            // While FramesToDelay is positive, the piece holds still for that many
                            // calls but is still flagged as falling. Only after that does its
                            // offset grow.
                            if (currentHex.FramesToDelay <= 0)
                                currentHex.VerticleOffset += fallSpeed;
                            else
                            {
                                currentHex.FramesToDelay--;
                                currentHex.IsFalling = true;
                            }

                            // Any positive offset is enough to move. With fallSpeed 5, a piece
                            // with no delay moves into an empty cell below on the first call.
                            if (currentHex.VerticleOffset > 0 && hexBelow != null && hexBelow.IsEmpty)
                            {
                                // Managers hear about the move while currentHex still holds the
                                // piece, before it is copied into hexBelow and cleared.
                                foreach (UserControlManagerBase userControlledBlockManager in userControlledBlockManagers)
                                {
                                    userControlledBlockManager.NotifyHexagonGridPositionChange(currentHex, hexBelow);
                                }
                                // -86 is the pixel distance of one cell step (two 43-pixel rows)
                                // between currentHex and hexBelow.
                                hexBelow.ClonePropertiesFrom(currentHex, -43 * 2);
                                hexBelow.IsFalling = true;
                                currentHex.Clear();
                            }

                            else if (currentHex.VerticleOffset > 0)
                            {
                                // The cell below is occupied, or the piece is in the bottom cells.
                                // The offset snaps to 0 so the piece is drawn exactly in its cell,
                                // and every manager is told it has landed.
                                currentHex.VerticleOffset = 0;
                                currentHex.IsFalling = false;

                                foreach (UserControlManagerBase userControlledBlockManager in userControlledBlockManagers)
                                {
                                    userControlledBlockManager.NotifyHexagonStoppedFalling(currentHex);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds triangles of three settled pieces of one color: a vertical pair at (x, y) and (x,
        /// y+2) plus the cell between them in the next column, right or left. Each triangle found
        /// marks its pieces, scores, plays a sound, nudges the camera and queues an erasure and a
        /// popup. Removal happens later, in ClearsBlocksMarkedForDeletion.
        /// </summary>
        protected void MarkBlocksForDeletion()
        {
            // Shared across the whole scan and passed by reference to UltraClear, so the nth popup
            // of a call waits 5 × (n - 1) frames.
            int framesToDelayPoints = 0;
            for (int x = 0; x < this.numberOfColumns; x++)
            {
                for (int y = 0; y < this.numberOfRows; y++)
                {

                    //If A Block Exists, is not clear and has come to rest
                    if (grid[x, y] != null && grid[x, y].Color != Hexagon.Colors.Empty && grid[x, y].IsAtRest == true && grid[x, y].IsFrozenInPlace == false)
                    {

                        //PositiveDiagnalCheck
                        if (grid.GetUpperBound(0) >= x + 1 && grid.GetUpperBound(1) >= y + 2)

                            if (grid[x, y].Color == grid[x + 1, y + 1].Color &&
                                grid[x, y].Color == grid[x, y + 2].Color &&
                                (grid[x, y].IsAtRest == true) &&
                                (grid[x + 1, y + 1].IsAtRest == true) &&
                                (grid[x, y + 2].IsAtRest == true))
                            {
                                // If any of the three pieces is ultra, every settled piece of that
                                // color on the board is marked as well.
                                if (grid[x, y].IsUltra || grid[x + 1, y + 1].IsUltra || grid[x, y + 2].IsUltra)
                                {
                                    this.UltraClear(grid[x, y].Color, ref framesToDelayPoints);
                                }

                                grid[x, y].MarkForDeletion();
                                grid[x + 1, y + 1].MarkForDeletion();
                                grid[x, y + 2].MarkForDeletion();
                                // The count rises by three per triangle found, so a piece shared
                                // by two triangles, or already swept by UltraClear, adds to the
                                // count again.
                                this.NumberOfPiecesCleared += 3;

                                gameSystem.AudioManagerInstance.PlayPiecesClear();
                                // Random tilt in [-30, 30), since NextDouble returns values in [0,
                                // 1).
                                gameSystem.CameraMatrixManagerInstance.NudgeRotation((float)random.NextDouble() * 60f - 30f);
                                // Y = y × 43 + 86 is the vertical middle of the three pieces,
                                // which span 172 pixels from row y. For example, x = 2, y = 4 with
                                // origin (100, 50) gives X = 150 + 100 + 75 = 325 and Y = 172 + 50
                                // + 86 = 308.
                                Ordinal2d scorePointsOrdinal = new Ordinal2d { X = x * 75 + onScreenPositionX + 75, Y = y * 43 + onScreenPositionY + 86 };
                                gameSystem.ErasureGraphicsManager.AddTripleErasureGraphic(scorePointsOrdinal.X, scorePointsOrdinal.Y, false);
                                // Each triangle is its own scoring event, and the value returned
                                // is the number the popup shows.
                                int eventPointsValue = this.ScoreManager.RegisterScoringEventReturnEventScoreValue();
                                PointsDisplayManager.AddPointsDisplay(scorePointsOrdinal, eventPointsValue, framesToDelayPoints);
                                framesToDelayPoints += 5;
                            }

                        //NegativeDiagnalCheck
                        if ((x - 1 >= 0 && grid.GetUpperBound(1) >= y + 2))
                            if (grid[x, y].Color == grid[x - 1, y + 1].Color &&
                                grid[x, y].Color == grid[x, y + 2].Color &&
                                (grid[x, y].IsAtRest == true) &&
                                (grid[x - 1, y + 1].IsAtRest == true) &&
                                (grid[x, y + 2].IsAtRest == true))
                            {
                                if (grid[x, y].IsUltra || grid[x - 1, y + 1].IsUltra || grid[x, y + 2].IsUltra)
                                {
                                    this.UltraClear(grid[x, y].Color, ref framesToDelayPoints);
                                }

                                grid[x, y].MarkForDeletion();
                                grid[x - 1, y + 1].MarkForDeletion();
                                grid[x, y + 2].MarkForDeletion();
                                this.NumberOfPiecesCleared += 3;
                                gameSystem.AudioManagerInstance.PlayPiecesClear();
                                gameSystem.CameraMatrixManagerInstance.NudgeRotation((float)random.NextDouble() * 60f - 30f);
                                // The left-hand triangle reaches one column back, so its popup is
                                // placed at +18 instead of +75 to stay near the middle of the
                                // three pieces.
                                Ordinal2d scorePointsOrdinal = new Ordinal2d { X = x * 75 + onScreenPositionX + 18, Y = y * 43 + onScreenPositionY + 86 };
                                gameSystem.ErasureGraphicsManager.AddTripleErasureGraphic(scorePointsOrdinal.X, scorePointsOrdinal.Y,false);
                                int eventPointsValue = this.ScoreManager.RegisterScoringEventReturnEventScoreValue();
                                PointsDisplayManager.AddPointsDisplay(scorePointsOrdinal, eventPointsValue, framesToDelayPoints);
                                framesToDelayPoints += 5;
                            }

                    }
                }
            }
        }

        /// <summary>
        /// Marks every settled, non-frozen piece of ultraColor anywhere on the board, including
        /// disabled columns. Each one gets a count of one, a score event and a single erasure at
        /// its sprite center (+50, +43 of the 100 × 86 hexagon). The delay continues from the
        /// caller's value, so these popups follow the earlier ones.
        /// </summary>
        protected void UltraClear(Hexagon.Colors ultraColor, ref int framesToDelayPoints)
        {
            for (int x = 0; x < this.numberOfColumns; x++)
            {
                for (int y = 0; y < this.numberOfRows; y++)
                {
                    if (grid[x, y] != null && grid[x, y].IsAtRest == true && grid[x, y].Color == ultraColor)
                        if (grid[x, y].IsFrozenInPlace == false)
                        {
                            this.NumberOfPiecesCleared++;
                            Ordinal2d scorePointsOrdinal = new Ordinal2d { X = x * 75 + onScreenPositionX + 50, Y = y * 43 + onScreenPositionY + 43 };
                            gameSystem.ErasureGraphicsManager.AddSingleErasureGraphic(scorePointsOrdinal.X, scorePointsOrdinal.Y);
                            int eventPointsValue = this.ScoreManager.RegisterScoringEventReturnEventScoreValue();
                            PointsDisplayManager.AddPointsDisplay(scorePointsOrdinal, eventPointsValue, framesToDelayPoints);
                            framesToDelayPoints += 5;
                            grid[x, y].MarkForDeletion();
                        }
                }
            }
        }

        /// <summary>
        /// Kept as a separate pass so every match in a scan sees the board as it was, and triangles
        /// sharing a piece can all be found before anything is emptied.
        /// </summary>
        protected void ClearsBlocksMarkedForDeletion()
        {
            for (int x = 0; x < this.numberOfColumns; x++)
            {
                for (int y = 0; y < this.numberOfRows; y++)
                {
                    if (grid[x, y] != null)
                    {
                        grid[x, y].ClearIfMarkedForDeletion();
                    }
                }
            }
        }


        /// <summary>
        /// Previews a manager's next three colors in the matching triangle shape. h1 is at the top,
        /// h2 one hexagon height (86) below it, and h3 one column (75) to the right and half a
        /// height (43) down. A slot whose color is none of the three draws nothing.
        /// </summary>
        public void DrawNextPieces(int xOffset, int yOffset, UserControlManagerBase userControlledBlockManager)
        {
            // The 440 × 384 source region is drawn at half size, 220 × 192, shifted 35 left and 10
            // up behind the three hexagons.
            gameSystem.SpriteBatchInstance.Draw(
                TextureLibrary.ErasureTexture,
                new Rectangle(xOffset - 35, yOffset - 10, 220, 192),
                new Rectangle(0,0,440,384),
                        Color.White);


            if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color1)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset, 100, 86),
                    skinManager.SourceRectangeOne,
                    Color.White);
            else if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color2)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset, 100, 86),
                    skinManager.SourceRectangeTwo,
                    Color.White);
            else if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color3)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset, 100, 86),
                    skinManager.SourceRectangeThree,
                    Color.White);


            if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color1)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset + 86, 100, 86),
                    skinManager.SourceRectangeOne,
                    Color.White);
            else if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color2)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset + 86, 100, 86),
                    skinManager.SourceRectangeTwo,
                    Color.White);
            else if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color3)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset, yOffset + 86, 100, 86),
                    skinManager.SourceRectangeThree,
                    Color.White);

            if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color1)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                    skinManager.SourceRectangeOne,
                    Color.White);
            else if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color2)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                    skinManager.SourceRectangeTwo,
                    Color.White);
            else if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color3)
                gameSystem.SpriteBatchInstance.Draw(
                    TextureLibrary.SkinTexture,
                    new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                    skinManager.SourceRectangeThree,
                    Color.White);

            // During a skin fade, a second frame from the fading source rectangles is drawn over
            // each slot, tinted with FadeColor.
            if (skinManager.IsFadingSkin)
            {
                if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color1)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset, 100, 86),
                        skinManager.FadingSourceRectangeOne,
                        skinManager.FadeColor);
                else if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color2)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset, 100, 86),
                        skinManager.FadingSourceRectangeTwo,
                        skinManager.FadeColor);
                else if (userControlledBlockManager.h1ColorNext == Hexagon.Colors.Color3)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset, 100, 86),
                        skinManager.FadingSourceRectangeThree,
                        skinManager.FadeColor);

                if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color1)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset + 86, 100, 86),
                        skinManager.FadingSourceRectangeOne,
                        skinManager.FadeColor);
                if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color2)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset + 86, 100, 86),
                        skinManager.FadingSourceRectangeTwo,
                        skinManager.FadeColor);
                if (userControlledBlockManager.h2ColorNext == Hexagon.Colors.Color3)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset, yOffset + 86, 100, 86),
                        skinManager.FadingSourceRectangeThree,
                        skinManager.FadeColor);

                if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color1)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                        skinManager.FadingSourceRectangeOne,
                        skinManager.FadeColor);
                if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color2)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                        skinManager.FadingSourceRectangeTwo,
                        skinManager.FadeColor);
                if (userControlledBlockManager.h3ColorNext == Hexagon.Colors.Color3)
                    gameSystem.SpriteBatchInstance.Draw(
                        TextureLibrary.SkinTexture,
                        new Rectangle(xOffset + 75, yOffset + 43, 100, 86),
                        skinManager.FadingSourceRectangeThree,
                        skinManager.FadeColor);
            }
        }

        /// <summary>
        /// Items are issued back to front: start backgrounds, board background, pieces with their
        /// fade overlays, ultra marker, cooperative overlays, then point popups.
        /// </summary>
        public void Draw()
        {
            Ordinal2d? ultraOrdinal = null;

            foreach (UserControlManagerBase userControlledBlockManager in userControlledBlockManagers)
            {
                userControlledBlockManager.DrawHexStartBackground(gameSystem.SpriteBatchInstance);
            }

            background.Draw(gameSystem.SpriteBatchInstance);

            for (int x = 0; x < numberOfColumns; x++)
            {
                for (int y = 0; y < numberOfRows; y++)
                {
                    if (grid[x, y] != null && grid[x, y].Color != Hexagon.Colors.Empty)
                    {
                        switch (grid[x, y].Color)
                        {
                            case Hexagon.Colors.Color1:
                                // Cell (x, y) is drawn at x × 75, y × 43 plus its fall offset. For
                                // example, x = 3, y = 5 lands 225 right and 215 down from the
                                // origin. The 100-pixel width over a 75-pixel step makes
                                // neighbouring columns overlap by 25.
                                gameSystem.SpriteBatchInstance.Draw(
                                    TextureLibrary.SkinTexture,
                                    new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                    skinManager.SourceRectangeOne,
                                    Color.White);
                                break;
                            case Hexagon.Colors.Color2:
                                gameSystem.SpriteBatchInstance.Draw(
                                    TextureLibrary.SkinTexture,
                                    new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                    skinManager.SourceRectangeTwo,
                                    Color.White);
                                break;
                            case Hexagon.Colors.Color3:
                                gameSystem.SpriteBatchInstance.Draw(
                                    TextureLibrary.SkinTexture,
                                    new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                    skinManager.SourceRectangeThree,
                                    Color.White);
                                break;
                        }

                        // Same blend as in DrawNextPieces: a tinted frame from the fading
                        // rectangles over the piece just drawn.
                        if (skinManager.IsFadingSkin)
                        {
                            switch (grid[x, y].Color)
                            {
                                case Hexagon.Colors.Color1:
                                    gameSystem.SpriteBatchInstance.Draw(
                                        TextureLibrary.SkinTexture,
                                        new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                        skinManager.FadingSourceRectangeOne,
                                        skinManager.FadeColor);
                                    break;
                                case Hexagon.Colors.Color2:
                                    gameSystem.SpriteBatchInstance.Draw(
                                        TextureLibrary.SkinTexture,
                                        new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                        skinManager.FadingSourceRectangeTwo,
                                        skinManager.FadeColor);
                                    break;
                                case Hexagon.Colors.Color3:
                                    gameSystem.SpriteBatchInstance.Draw(
                                        TextureLibrary.SkinTexture,
                                        new Rectangle(x * 75 + onScreenPositionX, y * 43 + (int)grid[x, y].VerticleOffset + onScreenPositionY, 100, 86),
                                        skinManager.FadingSourceRectangeThree,
                                        skinManager.FadeColor);
                                    break;
                            }
                        }

                        // Each find overwrites ultraOrdinal, so only the last ultra piece in scan
                        // order (highest column, then highest row within it) gets the marker.
                        if (grid[x, y].IsUltra == true)
                            ultraOrdinal = new Ordinal2d { X = x, Y = y };
                    }
                }
            }

            if (ultraOrdinal != null)
            {
                // The marker sits at the sprite center and includes the piece's fall offset, so it
                // moves with a falling piece.
                Ordinal2d ultraScreenPosition = new Ordinal2d { X = ultraOrdinal.Value.X * 75 + onScreenPositionX + 50, Y = ultraOrdinal.Value.Y * 43 + (int)grid[ultraOrdinal.Value.X, ultraOrdinal.Value.Y].VerticleOffset + onScreenPositionY + 43 };
                specialPieceDisplay.Draw(gameSystem.SpriteBatchInstance, ultraScreenPosition);
            }

            // Overlays are drawn only when two or more managers share this board.
            if ((userControlledBlockManagers.Count > 1))
            {
                foreach (UserControlManagerBase userControlledBlockManager in userControlledBlockManagers)
                {
                    userControlledBlockManager.DrawCooperativeHexDelayOverlaySimple(gameSystem.SpriteBatchInstance);
                }
            }

            PointsDisplayManager.Draw(gameSystem.SpriteBatchInstance);
        }

        /// <summary>
        /// Empties only the active columns. Disabled columns at either edge are left as they are.
        /// </summary>
        protected void Clear()
        {
            for (int y = numberOfRows - 1; y >= 0; y--)
            {
                for (int x = CurrentGameBoardResize.ColumnsDisabledLeft; x < numberOfColumns - CurrentGameBoardResize.ColumnsDisabledRight; x++)
                {
                    if (grid[x, y] != null)
                        grid[x, y].Clear();
                }
            }
        }

        /// <summary>
        /// Queues single erasure graphics over every real cell in the active columns, from the
        /// bottom row up to row 6, without changing any piece. With 23 rows, row 22 starts at delay
        /// 0, row 21 at 2 and row 6 at 32, so the wipe sweeps upward. Rows 0 to 5, above the
        /// background, get none.
        /// </summary>
        public void DeployWipeAll()
        {
            int framesToDelayErasureGraphics = 0;
            for (int y = numberOfRows - 1; y >= 6; y--)
            {
                for (int x = CurrentGameBoardResize.ColumnsDisabledLeft; x < numberOfColumns - CurrentGameBoardResize.ColumnsDisabledRight; x++)
                {
                    if (grid[x, y] != null)
                    {
                        Ordinal2d erasureGraphicPosition = new Ordinal2d { X = x * 75 + onScreenPositionX + 50, Y = y * 43 + onScreenPositionY + 43 };
                        gameSystem.ErasureGraphicsManager.AddSingleErasureGraphic(erasureGraphicPosition.X, erasureGraphicPosition.Y, framesToDelayErasureGraphics);
                    }
                }

                // Added once per row, not per cell, so all cells in a row appear together.
                framesToDelayErasureGraphics += 2;

            }
        }

        /// <summary>
        /// Alternates by column: column 0 holds cells at even rows, column 1 at odd rows, and so
        /// on. This gives the offset layout that the y + 2 and x ± 1, y + 1 neighbour checks
        /// assume. Other slots are set to null.
        /// </summary>
        protected void CreateHexagonGrid()
        {
            grid = new Hexagon[numberOfColumns, numberOfRows];
            bool tempTreatAsEven = false;
            for (int x = 0; x < numberOfColumns; x++)
            {
                for (int y = 0; y < numberOfRows; y++)
                {
                    if (y % 2 == 0 && tempTreatAsEven == false)
                    {
                        grid[x, y] = new Hexagon(x, y);
                    }
                    else if (y % 2 != 0 && tempTreatAsEven != false)
                    {
                        grid[x, y] = new Hexagon(x, y);
                    }
                    else
                    {
                        grid[x, y] = null;
                    }
                }
                // Flipped after each column, not each row, so row parity switches between
                // neighbouring columns.
                tempTreatAsEven = !tempTreatAsEven;
            }
        }

        /// <summary>
        /// Measured in pixels per ApplyGravity call, and used from the next call on.
        /// </summary>
        public void SetFallSpeed(float fallSpeed)
        {
            this.fallSpeed = fallSpeed;
        }
    }
}
