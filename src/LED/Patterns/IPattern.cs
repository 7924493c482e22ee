/*
 * Names the LED pattern kinds and the contract each pattern keeps: Update moves it forward one
 * step, and IsExpired turns true once it is done.
 */
namespace FractureHD.LED.Patterns
{
    public enum PatternEnum
    {
        ArrowWipeEastToWest,
        ArrowWipeNorthToSouth,
        ArrowWipeSouthToNorth,
        ArrowWipeWestToEast,
        CrossWipeHorizontal,
        CrossWipeVerticle,
        WipeEastToWest,
        WipeEastToWestSkipOne,
        WipeNorthEastToSouthWest,
        WipeNorthToSouth,
        WipeNorthToSouthSkipOne,
        WipeNorthWestToSouthEast,
        WipeSouthToNorth,
        WipeSouthToNorthSkipOne,
        WipeWestToEast,
        WipeWestToEastSkipOne,
        ZoomToCenter,
    }

    interface IPattern
    {
        void Update();
        bool IsExpired { get; }
    }

}
