/*
 * Playable board that runs one frame of game logic on top of GameBoardBase. Update keeps a fixed
 * order each frame: it handles a level change, then updates displays and score, handles a board
 * resize, applies gravity, moves the player-controlled pieces, then marks and clears blocks and
 * checks for game over, and last passes the level to the skin. Both constructors forward every
 * argument to the base and give the board a ScoreManager built with false.
 */
namespace FractureHD.GamePlay
{
    public sealed class GameBoard : GameBoardBase
    {
        public GameBoard(GameSystem gameSystem,
            int onScreenPositionX,
            int onScreenPositionY,
            int HexagonStartPositionOrdinalX,
            int HexagonStartPositionOrdinalY,
            int numberOfColumns,
            int columnsDisabledLeft,
            int columnsDisabledRight)
            : base(
                gameSystem,
                onScreenPositionX,
                onScreenPositionY,
                HexagonStartPositionOrdinalX,
                HexagonStartPositionOrdinalY,
                numberOfColumns,
                columnsDisabledLeft,
                columnsDisabledRight)
        {
            ScoreManager = new ScoreManager(false);
        }

        public GameBoard(GameSystem gameSystem,
            int onScreenPositionX,
            int onScreenPositionY,
            int HexagonStartPositionOrdinalX,
            int HexagonStartPositionOrdinalY,
            int numberOfColumns,
            int columnsDisabledLeft,
            int columnsDisabledRight,
            bool isrobot)
            : base(
                gameSystem,
                onScreenPositionX,
                onScreenPositionY,
                HexagonStartPositionOrdinalX,
                HexagonStartPositionOrdinalY,
                numberOfColumns,
                columnsDisabledLeft,
                columnsDisabledRight,
                isrobot)
        {
            ScoreManager = new ScoreManager(false);
        }

        /// <summary> Updates this Game Board. </summary>
        public sealed override void Update()
        {
            // levelLastFrame holds the level seen on the previous frame. When Level has changed
            // since then, the board wipes all blocks and shows the level-up message, then stores
            // the new level so this branch runs once per change.
            if (levelLastFrame != Level)
            {
                DeployWipeAll();
				gameSystem.LEDDisplaySystem.SetMessage("Level Up!");
                levelLastFrame = Level;
            }
            specialPieceDisplay.Update();
            ScoreManager.Update();
            PointsDisplayManager.Update();
            TryProcessGameBoardResize();
            background.Update();
            ApplyGravity();

            foreach (UserControlManagerBase userManager in userControlledBlockManagers)
            {
                userManager.Update();
            }
            // Marking runs after gravity and the player moves, so it sees this frame's positions.
            // The color-clear display is launched before the marked blocks are cleared.
            MarkBlocksForDeletion();
            LaunchColorClearDisplay();
            ClearsBlocksMarkedForDeletion();
            RemoveUltras();
            CheckForGameOverStatus();

            skinManager.SetLevel(Level);
            skinManager.Update();
        }

        protected override void CheckForGameOverStatus()
        {
            // Checks rows 0 through 3 of every column. Any non-empty hexagon there that is neither
            // falling nor frozen in place sets IsActive to false. Nothing here ever sets it back
            // to true.
            for (int y = 0; y <= 3; y++)
            {
                for (int x = 0; x < numberOfColumns; x++)
                {
                    if (grid[x, y] != null)
                    {
                        Entities.Hexagon hexagon = grid[x, y];
                        if (!hexagon.IsEmpty && !hexagon.IsFalling && !hexagon.IsFrozenInPlace)
                        {
                            IsActive = false;
                        }
                    }
                }
            }
        }
    }
}
