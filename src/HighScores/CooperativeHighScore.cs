using System.Collections.Generic;

namespace FractureHD.HighScores
{
    /// <summary>
    /// High score for a cooperative team, keyed by every player's gamer tag.
    /// </summary>
    public sealed class CooperativeHighScore : HighScore
    {
        #region Properties
        public List<string> GamerTags
        {
            get;
            set;
        }

        public override string GetGamerTags
        {
            get { return GamerTags == null ? string.Empty : string.Join(", ", GamerTags); }
        }
        #endregion
    }
}
