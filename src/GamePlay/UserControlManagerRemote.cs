/*
 * Subclass of UserControlManagerBase that adds no behaviour of its own. Its constructor passes the
 * start column ordinal, repositioning flag, hexagon grid, game system and board to the base
 * unchanged.
 */
using FractureHD.Entities;
using FractureHD.GamePlay.Modes.Battle;

namespace FractureHD.GamePlay
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Net;
    using LED;

    public sealed class UserControlManagerRemote : UserControlManagerBase
    {
        public UserControlManagerRemote(int startPositionOrdinalX, bool allowAutomaticReposition, Hexagon[,] grid, GameSystem gameSystem, GameBoardBase gameBoard) :
            base(startPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, gameBoard)
        {
        }
    }
}
