/*
 * A computer-controlled player that places the falling three-hexagon piece. When a new piece
 * arrives, the board and piece colours are copied into value-type snapshots and a worker thread is
 * started. The worker settles the snapshot, scores every column × rotation × flip placement, sorts
 * the candidates and stores the best one as the plan. Update runs each frame on the game thread:
 * it waits for the worker, pauses for InitialDelayFrames, then carries out the plan as moves,
 * rotations, a flip and a drop at fixed frame intervals. Each of those steps may be replaced by a
 * random action according to ChanceOfMistake.
 */
using FractureHD.Entities;
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FractureHD.GamePlay
{
    public abstract class UserControlManagerRobotBase : UserControlManagerBase
    {
        /// <summary>
        /// These are the states of Update. While WaitingForThread, the worker has not yet published
        /// a plan and Update does nothing.
        /// </summary>
        private enum Mode
        {
            WaitingForThread,
            SimulateThinkingTime,
            SimulatePlaying,
        }

        /// <summary>
        /// Shared by the game thread and the worker, which both call it through ApplyRandomAction
        /// and FindActionResult, so it is the thread-safe shared Random.
        /// </summary>
        private static readonly Random random = Random.Shared;
        /// <summary>
        /// Volatile, so Update sees the worker's plan once it sees the mode the worker set after it.
        /// </summary>
        private volatile Mode mode;
        /// <summary>
        /// Counts frames within the current mode or step. The worker resets it when it publishes a
        /// plan, and Update resets it between step kinds.
        /// </summary>
        private int frameCounter;
        private DateTime lastMove = DateTime.Now;

        /// <summary>
        /// A copy of the board with the same dimensions as the grid. PopulateSnapshotData fills it
        /// on the game thread, and the worker then settles it in place.
        /// </summary>
        private HexagonSnapshot[,] gameBoardSnapshot;
        private GameBoardResize resize;
        private HexagonSnapshot hexagon1;
        private HexagonSnapshot hexagon2;
        private HexagonSnapshot hexagon3;
        /// <summary>
        /// The column of hex1 when the piece was spawned. Planned left and right moves are counted
        /// relative to it.
        /// </summary>
        private int hexagon1StartingXOrdinal;

        /// <summary>
        /// The chosen plan. Update decrements its counters as it carries each step out.
        /// </summary>
        private ActionResult actions;

        protected abstract int InitialDelayFrames { get; }
        /// <summary>
        /// Read as a percentage. It is compared against NextDouble() * 100, a value in [0, 100).
        /// </summary>
        protected abstract byte ChanceOfMistake { get; }

		public UserControlManagerRobotBase (int startPositionOrdinalX, bool allowAutomaticReposition, 
		                                                                  Hexagon[,] grid, GameSystem gameSystem, GameBoardBase gameBoard) : 
		    					  base(startPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, gameBoard)
		{
			// The snapshot is sized once from the grid passed to the constructor.
			gameBoardSnapshot = new HexagonSnapshot[grid.GetLength(0), grid.GetLength(1)];
		}

        /// <summary>
        /// Returns true when a mistake was made. In that case the caller skips its planned step for
        /// this frame, and that step stays pending for a later frame.
        /// </summary>
        private bool ApplyRandomAction()
        {
            double randomValue = random.NextDouble();
            // For example, with ChanceOfMistake 5: a roll of 0.03 gives 3, which is not above 5,
            // so a random action follows. A roll of 0.40 gives 40, so there is no mistake.
            if (randomValue * 100 > ChanceOfMistake)
                return false;

            // Next(0, 5) yields 0 to 4, so each of the five actions below is equally likely.
            int actionSelected = random.Next(0, 5);
            switch (actionSelected)
            {
                case 0: TryMoveLeft(); break;
                case 1: TryMoveRight(); break;
                case 2: RotateClockwise(); break;
                case 3: RotateCounterClockwise(); break;
                case 4: TryFlipHorizontal(); break;
            }

            return true;
        }

        /// <summary>
        /// The plan runs in a fixed order: all horizontal moves, then rotations, then the flip,
        /// then a drop once at least 60 frames have passed since the last counter reset. Each
        /// branch rolls for a mistake before taking its planned step.
        /// </summary>
        public override void Update()
        {
            switch (mode)
            {
                case Mode.WaitingForThread:
                    break;
                case Mode.SimulateThinkingTime:
                    frameCounter++;
                    if (frameCounter >= InitialDelayFrames)
                    {
                        frameCounter = 0;
                        mode = Mode.SimulatePlaying;
                    }
                    break;
                case Mode.SimulatePlaying:
                    frameCounter++;
                    
                    if (actions.MovesLeft > 0 || actions.MovesRight > 0)
                    {
                        // Moves fire on frame 1 and then on every even frame from 10 on (1, 10,
                        // 12, 14, …). The first step is quick, then there is a pause, then one
                        // step every two frames.
                        if (frameCounter == 1 || (frameCounter >= 10 && frameCounter % 2 == 0))
                        {
                            if (ApplyRandomAction())
                                return;

                            if (actions.MovesLeft > 0 || actions.MovesRight > 0)
                            {
                                // FindActionResult sets at most one of MovesLeft and MovesRight,
                                // so normally only one of these blocks runs.
                                if (actions.MovesLeft > 0)
                                {
                                    TryMoveLeft();
                                    actions.MovesLeft--;
                                }

                                if (actions.MovesRight > 0)
                                {
                                    TryMoveRight();
                                    actions.MovesRight--;
                                }

                                if (actions.MovesLeft > 0 && actions.MovesRight > 0)
                                {
                                    frameCounter = 0;
                                }
                            }
                        }
                    }
                    else if (actions.RotationsClockwise > 0)
                    {
                        // One rotation every 5 frames. The counter carries on from the move phase,
                        // so the first rotation waits for the next multiple of 5.
                        if (frameCounter % 5 == 0)
                        {
                            if (ApplyRandomAction())
                                return;

                            RotateClockwise();
                            actions.RotationsClockwise--;

                            // Restarting the counter after the last rotation gives the flip and
                            // the drop their own timing from zero.
                            if (actions.RotationsClockwise == 0)
                            {
                                frameCounter = 0;
                            }
                        }
                    }
                    else if (actions.FlipHorizontal)
                    {
                        if (frameCounter % 5 == 0)
                        {
                            if (ApplyRandomAction())
                                return;

                            TryFlipHorizontal();
                            actions.FlipHorizontal = false;
                            frameCounter = 0;
                        }
                    }
                    else if (actions.CanDrop() && frameCounter >= 60)
                    {
                        if (ApplyRandomAction())
                            return;

                        TryDropPieces();
                        actions.HasBeenDropped = true;
                        frameCounter = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// The base call creates the new piece first, so hex1 to hex3 refer to it when the snapshot
        /// is taken. The mode is set before the thread starts so that Update cannot act on the
        /// previous plan while the worker runs.
        /// </summary>
        public override void AddNewUserControlledHexagonGroup()
        {
            base.AddNewUserControlledHexagonGroup();
            PopulateSnapshotData();
            Thread thread = new Thread(FindBestActionResult);
            mode = Mode.WaitingForThread;
            thread.Start();
        }

        /// <summary>
        /// Copies the colour of each non-null grid cell into the snapshot, skipping the three cells
        /// that belong to the active piece. The piece itself is therefore not treated as part of
        /// the board.
        /// </summary>
        private void PopulateSnapshotData()
        {
            resize = gameBoard.CurrentGameBoardResize;

            for (int x = 0; x < grid.GetLength(0); x++)
            {
                for (int y = 0; y < grid.GetLength(1); y++)
                {
                    if (grid[x, y] == null)
                    {
                        gameBoardSnapshot[x, y].IsNull = true;
                    }
                    else
                    {
                        if (hex1 != grid[x, y]
                            && hex2 != grid[x, y]
                            && hex3 != grid[x, y])
                        {
                            gameBoardSnapshot[x, y].Color = grid[x, y].Color;
                        }
                    }
                }
            }

            // Piece colours and the starting column are captured only when hex1 exists. When it
            // does, hex2 and hex3 are read too.
            if (hex1 != null)
            {
                hexagon1StartingXOrdinal = hex1.XOrdinal;
                hexagon1.Color = hex1.Color;
                hexagon2.Color = hex2.Color;
                hexagon3.Color = hex3.Color;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It reads only the snapshot fields filled before the thread
        /// started, and then publishes the plan.
        /// </summary>
        private void FindBestActionResult()
        {
            // Pins this worker to processor 3.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 3 });

            // Settling the board first means every placement is scored against a board with no
            // floating cells.
            ApplyGravity(ref gameBoardSnapshot);

            // One candidate for each column, 3 rotations and 2 flip states. For example, a board
            // 10 columns wide gives 60 candidates.
            int actionArraySize = gameBoardSnapshot.GetLength(0) * 3 * 2;
            ActionResult[] actionResults = new ActionResult[actionArraySize];
            int position = 0;
            for (int xOrdinal = 0; xOrdinal < gameBoardSnapshot.GetLength(0); xOrdinal++)
            {
                for (byte clockwiseRotations = 0; clockwiseRotations < 3; clockwiseRotations++)
                {
                    actionResults[position] = FindActionResult(xOrdinal, hexagon1StartingXOrdinal, clockwiseRotations,
                                                                false, gameBoardSnapshot, hexagon1, hexagon2, hexagon3, resize);
                    position++;
                    actionResults[position] = FindActionResult(xOrdinal, hexagon1StartingXOrdinal, clockwiseRotations,
                                                                true, gameBoardSnapshot, hexagon1, hexagon2, hexagon3, resize);
                    position++;
                }
            }

            // Sorts with ActionResult.CompareTo, so the best candidate ends up at index 0.
            Array.Sort(actionResults);
            this.actions = actionResults[0];
            frameCounter = 0;
            // The mode is written last, after the plan and the counter, so Update only leaves
            // WaitingForThread once both are in place.
            mode = Mode.SimulateThinkingTime;
        }

        /// <summary>
        /// A static method that uses only its arguments and the shared random, not any instance
        /// state. Moves are the column distance from the start; for example, start 5 and target 2
        /// gives MovesLeft 3.
        /// </summary>
        private static ActionResult FindActionResult(int xOrdinal, int startingXOrdinal, byte clockwiseRotations, bool isFlipped, HexagonSnapshot[,] snapshot,
            HexagonSnapshot h1, HexagonSnapshot h2, HexagonSnapshot h3, GameBoardResize resize)
        {
            ActionResult result = new ActionResult();
            result.FlipHorizontal = isFlipped;
            if (xOrdinal < startingXOrdinal)
            {
                result.MovesLeft = (byte)(startingXOrdinal - xOrdinal);
            }
            if (xOrdinal > startingXOrdinal)
            {
                result.MovesRight = (byte)(xOrdinal - startingXOrdinal);
            }
            result.RotationsClockwise = clockwiseRotations;

            HexagonSnapshot tempH1;
            HexagonSnapshot tempH2;
            HexagonSnapshot tempH3;
            // Each clockwise rotation shifts the colours: h1 takes h2's, h2 takes h3's, and h3
            // takes h1's. For example, one rotation turns (A, B, C) into (B, C, A).
            while (clockwiseRotations > 0)
            {
                tempH1 = h1;
                tempH2 = h2;
                tempH3 = h3;
                h1 = tempH2;
                h2 = tempH3;
                h3 = tempH1;
                clockwiseRotations--;
            }

            // A fresh copy is made so that each candidate starts from the same settled board and
            // the worker's snapshot is never changed.
            HexagonSnapshot[,] tempSnapshot = new HexagonSnapshot[snapshot.GetLength(0), snapshot.GetLength(1)];
            for (int x = 0; x < snapshot.GetLength(0); x++)
            {
                for (int y = 0; y < snapshot.GetLength(1); y++)
                {
                    tempSnapshot[x, y].IsNull = snapshot[x, y].IsNull;
                    tempSnapshot[x, y].Color = snapshot[x, y].Color;
                }
            }

            // When flipped, h3 goes into the target column and h2 then h1 into the next column.
            // Otherwise h2 then h1 go into the target column and h3 into the next. Order matters,
            // because each drop lands on top of the previous one in the same column.
            if (isFlipped)
            {
                DropHexagon(ref tempSnapshot, h3, xOrdinal);
                DropHexagon(ref tempSnapshot, h2, xOrdinal + 1);
                DropHexagon(ref tempSnapshot, h1, xOrdinal + 1);
            }
            else
            {
                DropHexagon(ref tempSnapshot, h2, xOrdinal);
                DropHexagon(ref tempSnapshot, h1, xOrdinal);
                DropHexagon(ref tempSnapshot, h3, xOrdinal + 1);
            }

            // Score counts same-coloured triples made of cell (x, y), (x ± 1, y + 1) and (x, y +
            // 2). The bounds checks keep every index inside the array.
            for (int tempX = 0; tempX < tempSnapshot.GetLength(0); tempX++)
            {
                for (int tempY = 0; tempY < tempSnapshot.GetLength(1); tempY++)
                {
                    if (!tempSnapshot[tempX, tempY].IsNull && tempSnapshot[tempX, tempY].Color != Hexagon.Colors.Empty)
                    {
                        if (tempSnapshot.GetUpperBound(0) >= tempX + 1 && tempSnapshot.GetUpperBound(1) >= tempY + 2)
                        {
                            if (tempSnapshot[tempX, tempY].Color == tempSnapshot[tempX + 1, tempY + 1].Color &&
                                tempSnapshot[tempX, tempY].Color == tempSnapshot[tempX, tempY + 2].Color)
                            {
                                result.Score++;
                            }
                        }
                        if (tempX - 1 >= 0 && tempSnapshot.GetUpperBound(1) >= tempY + 2)
                        {
                            if (tempSnapshot[tempX, tempY].Color == tempSnapshot[tempX - 1, tempY + 1].Color &&
                                tempSnapshot[tempX, tempY].Color == tempSnapshot[tempX, tempY + 2].Color)
                            {
                                result.Score++;
                            }
                        }
                    }
                }
            }


            // y grows downward, because DropHexagon fills the largest empty y. For each filled
            // cell the height is rows minus y, and the maximum is kept. For example, with 10 rows
            // and the highest filled cell at y = 4, RowHeight is 6, so lower values mean a lower
            // stack.
            int rowsUsed = 0;
            for (int tempX = 0; tempX < tempSnapshot.GetLength(0); tempX++)
            {
                for (int tempY = tempSnapshot.GetLength(1) - 1; tempY >= 0; tempY--)
                {
                    if (!tempSnapshot[tempX, tempY].IsNull && tempSnapshot[tempX, tempY].Color != Hexagon.Colors.Empty)
                    {
                        if (tempSnapshot.GetLength(1) - tempY > rowsUsed)
                        {
                            rowsUsed = tempSnapshot.GetLength(1) - tempY;
                        }
                    }
                }
            }
            result.RowHeight = (byte)rowsUsed;


            // A column counts as off the board if it lies within the disabled margin. With
            // ColumnsDisabledLeft = 2, columns 0 and 1 are rejected.
            if (resize.ColumnsDisabledLeft > xOrdinal)
            {
                result.IsOnBoard = false;
            }
            else if (resize.ColumnsDisabledRight >= tempSnapshot.GetLength(0) - xOrdinal - 1)
            {
                result.IsOnBoard = false;
            }
            else
            {
                result.IsOnBoard = true;
            }

            // A random tie-breaker, so that equally good placements are not always chosen the same
            // way.
            result.RandomValue = random.Next();
            // Marks the plan as real, so CanDrop stays false for a default struct.
            result.HasBeenCalculated = true;
            return result;
        }

        /// <summary>
        /// Scans the column from the top (y = 0) down, remembering the last non-null empty cell
        /// until it reaches a filled one. Null cells are passed over without ending the scan. If
        /// the top usable cell is already filled, yOrdinal stays −1 and the hexagon is discarded. A
        /// column past either edge, such as xOrdinal + 1 on the last column, is ignored.
        /// </summary>
        private static void DropHexagon(ref HexagonSnapshot[,] snapshot, HexagonSnapshot hex, int xOrdinal)
        {
            if (hex.IsNull || hex.Color == Hexagon.Colors.Empty)
                return;
            if (xOrdinal < 0 || xOrdinal >= snapshot.GetLength(0))
                return;

            int yOrdinal = -1;
            for (int i = 0; i < snapshot.GetLength(1); i++) // Height of board
            {
                if (!snapshot[xOrdinal, i].IsNull)
                {
                    if (snapshot[xOrdinal, i].Color != Hexagon.Colors.Empty)
                        break;
                    yOrdinal = i;
                }
            }

            if (yOrdinal > -1)
            {
                snapshot[xOrdinal, yOrdinal].Color = hex.Color;
            }
        }

        /// <summary>
        /// Moves each filled cell two rows down into an empty cell at y, the same two-row step the
        /// scoring uses for the cell directly below. It repeats whole passes recursively until a
        /// pass moves nothing. Every move lowers a cell, so the passes end.
        /// </summary>
        private static void ApplyGravity(ref HexagonSnapshot[,] snapshot)
        {
            bool performAgain = false;
            for (int x = 0; x < snapshot.GetLength(0); x++)
            {
                for (int y = snapshot.GetLength(1) - 1; y >= 0; y--)
                {
                    if (!snapshot[x, y].IsNull && snapshot[x, y].Color == Hexagon.Colors.Empty
                        && y - 2 >= 0 && !snapshot[x, y - 2].IsNull && snapshot[x, y - 2].Color != Hexagon.Colors.Empty)
                    {
                        snapshot[x, y] = snapshot[x, y - 2];
                        snapshot[x, y - 2].Color = Hexagon.Colors.Empty;
                        performAgain = true;
                    }
                }
            }

            if (performAgain)
            {
                ApplyGravity(ref snapshot);
            }
        }

        /// <summary>
        /// Sort order: on-board placements first, then lower RowHeight, then higher Score, then
        /// higher RandomValue. Comparing with any other type throws.
        /// </summary>
        private struct ActionResult : IComparable
        {
            public bool HasBeenCalculated;
            public byte MovesLeft;
            public byte MovesRight;
            public byte Score;
            public byte RotationsClockwise;
            public bool FlipHorizontal;
            public byte RowHeight;
            public bool IsOnBoard;
            public int RandomValue;
            public bool HasBeenDropped;

            public int CompareTo(object obj)
            {
                if (obj is ActionResult)
                {
                    ActionResult rhs = (ActionResult)obj;
                    if (IsOnBoard && !rhs.IsOnBoard)
                        return -1;

                    if (!IsOnBoard && rhs.IsOnBoard)
                        return 1;

                    if (RowHeight < rhs.RowHeight)
                        return -1;

                    if (RowHeight > rhs.RowHeight)
                        return 1;

                    if (Score > rhs.Score)
                        return -1;

                    if (Score < rhs.Score)
                        return 1;

                    if (RandomValue > rhs.RandomValue)
                        return -1;

                    if (RandomValue < rhs.RandomValue)
                        return 1;

                    return 0;
                }

                throw new ArgumentException("Object is not an ActionResult");
            }

            /// <summary>
            /// True only once every planned move, rotation and flip is done and the drop has not
            /// yet happened.
            /// </summary>
            public bool CanDrop()
            {
                if (HasBeenCalculated && !HasBeenDropped
                    && MovesLeft == 0 && MovesRight == 0
                    && RotationsClockwise == 0 && !FlipHorizontal)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// A value copy of one grid cell, so the worker never reads live Hexagon objects. IsNull
        /// marks a position with no hexagon, and the Empty colour marks an empty slot.
        /// </summary>
        private struct HexagonSnapshot
        {
            public bool IsNull;
            public Hexagon.Colors Color;
        }
    }
}
