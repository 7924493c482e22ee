/*
 * A high score for one player, whose gamer tag text is just its single GamerTag.
 */
namespace FractureHD.HighScores
{
    public sealed class SinglePlayerHighScore : HighScore
    {
        #region Properties

        public string GamerTag
        {
            get;
            set;
        }

        public override string GetGamerTags
        {
            get { return GamerTag; }
            
        }



        #endregion


    }
}
