using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FractureHD.GamePlay.OnScreenPoints;

namespace FractureHD.GamePlay
{
    public sealed partial class GameBoardRemote : GameBoardBase
    {
        public GameBoardRemote(GameSystem gameSystem, int onScreenPositionX, int onScreenPositionY,
            int HexagonStartPositionOrdinalX, int HexagonStartPositionOrdinalY, int numberOfColumns, int columnsDisabledLeft, int columnsDisabledRight) :
            base(gameSystem, onScreenPositionX, onScreenPositionY, HexagonStartPositionOrdinalX, HexagonStartPositionOrdinalY, numberOfColumns, columnsDisabledLeft, columnsDisabledRight)
        {
            // ScoreManager is created here, after the base constructor. It is not available before
            // the base constructor returns.
            this.ScoreManager = new ScoreManager(true);
        }

        /// <summary> The grid, score and game over arrive from the network; only the display moves on here. </summary>
        public override void Update()
        {
            ScoreManager.Update();
            PointsDisplayManager.Update();
            background.Update();
        }

        /// <summary> The remote player's game over comes from the GameOverUpdater, not from this grid. </summary>
        protected override void CheckForGameOverStatus()
        {
        }
    }
}
