/*
 * A concrete instruction screen with no behaviour of its own. Paging and fading come from
 * InstructionsBase, which receives the next screen and the players whose A button turns the pages.
 */
using FractureHD;
using FractureHD.Instructions;
using Microsoft.Xna.Framework;

namespace FractureHD.Instructions
{
    public class InstructionScreen : InstructionsBase
    {
        public InstructionScreen(GameSystem gameSystem, IGameScreen nextScreen, params PlayerIndex[] players)
            : base(gameSystem, nextScreen, players)
        {
        }
    } 
}
