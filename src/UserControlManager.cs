/*
 * Concrete user control manager that adds nothing of its own: its constructor passes the start
 * column, reposition flag, hexagon grid, game system and board straight to UserControlManagerBase.
 */
using Microsoft.Xna.Framework;
using FractureHD.Common;
using FractureHD.Entities;
using FractureHD.GamePlay;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD
{
    public class UserControlManager : UserControlManagerBase
    {

        #region Constructor
        public UserControlManager(int startPositionOrdinalX, bool allowAutomaticReposition, Hexagon[,] grid, GameSystem gameSystem, GameBoardBase gameBoard)
            : base(startPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, gameBoard)
        {
           

        }
        #endregion



    }
}
