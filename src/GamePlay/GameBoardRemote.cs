using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FractureHD.GamePlay.OnScreenPoints;
using Hexagons;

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
    }
}
