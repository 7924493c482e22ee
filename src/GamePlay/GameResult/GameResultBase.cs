/*
 * Declares an empty abstract base type for game results, with no members.
 */
namespace FractureHD.GamePlay.GameResult
{
    public abstract class GameResultBase
    {   
    }
}
