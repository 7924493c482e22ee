/*
 * Builds and animates a staggered grid of background hexagons behind a game board. Only cells
 * whose row parity matches their column parity hold a hexagon: even columns use even rows and odd
 * columns use odd rows. The other cells stay null, so every loop here either repeats that parity
 * test or checks for null. The constructor reveals the cells outside the disabled edge columns.
 * Update compares the cached disabled-column counts with the board's current resize, shows or
 * hides the columns in between, then ticks each hexagon. Draw paints the visible ones.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay
{
    public class GameBoardBackground
    {
        private readonly GameBoardBase gameBoard;
        private readonly GameBoardBackgroundHexagon[,] hexagons;
      
        /// <summary>
        /// Disabled-column counts last applied to the hexagons; Update compares these with the
        /// board's live values and then copies the live values in.
        /// </summary>
        private GameBoardResize visibleColumnStates;

        // loop information
        private readonly int
               numberOfColumns,
               numberOfRows;

        public GameBoardBackground(GameBoardBase gameBoard, int onScreenPositionX, int onScreenPositionY, int numberOfColumns, int numberOfRows, int columnsDisabledLeft, int columnsDisabledRight)
        {
            this.numberOfColumns = numberOfColumns;
            this.numberOfRows = numberOfRows;

            visibleColumnStates.ColumnsDisabledLeft = columnsDisabledLeft;
            visibleColumnStates.ColumnsDisabledRight = columnsDisabledRight;
                           
            this.gameBoard = gameBoard;
            hexagons = new GameBoardBackgroundHexagon[numberOfColumns, numberOfRows];

            bool drawHex = false;
            for (int i = 0; i < numberOfColumns; i++)
            {
                for (int j = 0; j < numberOfRows; j++)
                {
                    // A column is hidden when it lies in the left or right margin. With 10
                    // columns, 0 left and 3 right, columns 7, 8 and 9 are built but not shown.
                    bool visible =  (i < columnsDisabledLeft) || (i >= numberOfColumns - columnsDisabledRight) ? false:true;
                    
                    // drawHex is false for even columns and true for odd ones, so column 0 fills
                    // rows 0, 2, 4 and column 1 fills rows 1, 3, 5.
                    if (j % 2 != 0 && drawHex == true)
                    {
                        hexagons[i, j] = new GameBoardBackgroundHexagon(false, onScreenPositionX, onScreenPositionY, i, j);

                        // The start delay grows along the diagonal, so cell (2, 4) gets delay 12
                        // and the reveal spreads outward from cell (0, 0).
                        if (visible == true)
                            hexagons[i, j].Show((i + j) * 2);
                    }
                    else if (j % 2 == 0 && drawHex == false)   
                    {
                        hexagons[i, j] = new GameBoardBackgroundHexagon(false, onScreenPositionX, onScreenPositionY, i, j);

                        if (visible == true)
                            hexagons[i, j].Show((i + j) * 2);
                    }
                }
                // Flipped once per column, so the parity alternates between neighbouring columns.
                drawHex = !drawHex;
            }

        }

        public void Update()
        {
            //////////////////////////////////////////////////////////////////////////////////////////////////////
            // Columns disabled left
            /////////////////////////////////////////////////////////////////////////////////////////////////////
            if (visibleColumnStates.ColumnsDisabledLeft != gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft)
            {                   
                // Fewer columns disabled on the left means the board widened. For example, going
                // from 3 to 1 shows columns 1 and 2.
                if (visibleColumnStates.ColumnsDisabledLeft > gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft)
                {
                    for (int currentColumn = gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft; currentColumn < visibleColumnStates.ColumnsDisabledLeft; currentColumn++)
                    {
                        ShowColumn(currentColumn);
                    }
                }                
                else
                    if (visibleColumnStates.ColumnsDisabledLeft < gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft)
                    {
                        // More columns disabled on the left; going from 1 to 3 hides columns 1 and
                        // 2.
                        for (int currentColumn = visibleColumnStates.ColumnsDisabledLeft; currentColumn < gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft; currentColumn++)
                        {
                            HideColumn(currentColumn);
                        }
                    }
                visibleColumnStates.ColumnsDisabledLeft = gameBoard.CurrentGameBoardResize.ColumnsDisabledLeft;
            }

            //////////////////////////////////////////////////////////////////////////////////////////////////////
            // Columns disabled right
            /////////////////////////////////////////////////////////////////////////////////////////////////////
            if (visibleColumnStates.ColumnsDisabledRight != gameBoard.CurrentGameBoardResize.ColumnsDisabledRight)
            {
                // Right-side counts are measured from the end. With 10 columns, going from 3
                // disabled to 1 shows columns 7 and 8, the range from 10 - 3 up to but not
                // including 10 - 1.
                if (visibleColumnStates.ColumnsDisabledRight > gameBoard.CurrentGameBoardResize.ColumnsDisabledRight)
                {
                    for (int currentColumn = numberOfColumns - visibleColumnStates.ColumnsDisabledRight; currentColumn < numberOfColumns - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight; currentColumn++)
                    {
                        ShowColumn(currentColumn);
                    }
                }
                else
                    if (visibleColumnStates.ColumnsDisabledRight < gameBoard.CurrentGameBoardResize.ColumnsDisabledRight)
                    {
                        // Shrinking on the right hides the columns from numberOfColumns minus the
                        // new count up to numberOfColumns minus the old count.
                        for (int currentColumn = numberOfColumns - gameBoard.CurrentGameBoardResize.ColumnsDisabledRight; currentColumn < numberOfColumns - visibleColumnStates.ColumnsDisabledRight; currentColumn++)
                        {
                            HideColumn(currentColumn);
                        }
                    }
                visibleColumnStates.ColumnsDisabledRight = gameBoard.CurrentGameBoardResize.ColumnsDisabledRight;
            }

            // Uses the same parity walk as the constructor, which matters because the skipped
            // cells are null and calling Update on them would throw.
            bool drawHex = false;
            for (int i = 0; i < numberOfColumns; i++)
            {
                for (int j = 0; j < numberOfRows; j++)
                {
                    if (j % 2 != 0 && drawHex == true)
                        hexagons[i, j].Update();
                    else if (j % 2 == 0 && drawHex == false)
                        hexagons[i, j].Update();
                }
                drawHex = !drawHex;
            }
        }


        /// <summary>
        /// Reveals the column top to bottom, with each existing hexagon starting 3 later than the
        /// one above (delays 0, 3, 6 and so on). The null check skips the empty parity cells.
        /// </summary>
        private void ShowColumn(int columnOrdinal)
        {
            int startDelay = 0;
            int offset = 3;

            for (int row = 0; row < numberOfRows; row++)
            {
                if (hexagons[columnOrdinal, row] != null)
                {
                    hexagons[columnOrdinal, row].Show(startDelay);
                    startDelay += offset;
                }

            }
        }

        /// <summary>
        /// Mirrors ShowColumn, hiding the column with the same 3-step stagger.
        /// </summary>
        private void HideColumn(int columnOrdinal)
        {
            int startDelay = 0;
            int offset = 3;

            for (int row = 0; row < numberOfRows; row++)
            {
                if (hexagons[columnOrdinal, row] != null)
                {
                    hexagons[columnOrdinal, row].Hide(startDelay);
                    startDelay += offset;
                }
            }
        }

        /// <summary>
        /// Draws only hexagons that report themselves visible, using each one's rectangle and
        /// colour with the shared background tile. The parity test keeps the walk off null cells.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {           
            bool drawHex = false;
            for (int i = 0; i < numberOfColumns; i++)
            {
                for (int j = 0; j < numberOfRows; j++)
                {
                    if (j % 2 != 0 && drawHex == true)
                    {
                        if (hexagons[i, j].IsVisible == true)
                            spriteBatch.Draw(TextureLibrary.HexagonBackgroundTile, hexagons[i, j].Rectangle, hexagons[i, j].Color);
                    }
                    else if (j % 2 == 0 && drawHex == false)
                    {
                        if (hexagons[i, j].IsVisible == true)
                            spriteBatch.Draw(TextureLibrary.HexagonBackgroundTile, hexagons[i, j].Rectangle, hexagons[i, j].Color);
                    }
                }

                drawHex = !drawHex;                
            }
        }        
    }    
}
