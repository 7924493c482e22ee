namespace FractureHD.GamePlay.Modes.Battle
{
    public sealed class PlayerVsPlayerLive : BattleBase
    {
        /// <summary>
        /// No behaviour is added here; everything comes from BattleBase.
        /// </summary>
        public PlayerVsPlayerLive(GameSystem gameSystem, int gamesWonBoardOne, int gamesWonBoardTwo)
            : base(gameSystem, gamesWonBoardOne, gamesWonBoardTwo)
        {
        }
    }
}
