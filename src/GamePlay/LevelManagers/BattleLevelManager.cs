/*
 * An empty class: it holds no state, and its parameterless constructor does nothing.
 */
using Microsoft.Xna.Framework;

namespace FractureHD.GamePlay.LevelManagers
{
    public class BattleLevelManager
    {
        public BattleLevelManager()
        {
        }

    }
 

}
