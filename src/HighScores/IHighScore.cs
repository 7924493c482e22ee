/*
 * Gives one high-score entry's gamer tag text and its unsigned score.
 */
namespace FractureHD.HighScores
{
    public interface IHighScore
    {
        string GetGamerTags { get; }
        uint Score { get; }
    }
}
