namespace FractureHD.HighScores
{
    /// <summary>
    /// A player's battle record, kept once per gamer tag.
    /// </summary>
    public sealed class BattleRecord
    {
        public string GamerTag
        {
            get;
            set;
        }
    }
}
