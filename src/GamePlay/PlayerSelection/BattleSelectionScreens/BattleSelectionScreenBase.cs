/*
 * Adds battle-specific state to player selection. It holds a BattleResult carried between rounds,
 * routes the generic start attempt to TryToStartBattleGame, and checks for empty player slots,
 * which subclasses use to discard results.
 */
namespace FractureHD.GamePlay.PlayerSelection.BattleSelectionScreens
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Modes;

    public abstract class BattleSelectionScreenBase : PlayerSelectionScreenBase
    {
        protected GameResult.BattleResult battleResult;

        protected BattleSelectionScreenBase(GameSystem gameSystem, PlayerIndex? initiatingPlayerIndex)
            : base(gameSystem, initiatingPlayerIndex)
        {
        }

        protected void ResetBattleResults()
        {
            battleResult = new GameResult.BattleResult();
        }

        protected override void TryToStartGame()
        {
            TryToStartBattleGame();
        }

        protected abstract void TryToStartBattleGame();

        /// <summary>
        /// True as soon as any module lacks a player; false for an empty module list.
        /// </summary>
        protected bool AreAnyModulesAbandoned()
        {
            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (!module.HasPlayer)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
