namespace FractureHD.GamePlay.LevelManagers
{
    sealed public class SinglePlayerLevelManager : LevelManagerBase
    {
        public override float FallSpeed(int hexagonsCleared)
        {
            // Speed rises by 1 for every 60 hexagons cleared, so clearing 120 gives about 4.87.
            return baseFallSpeed + hexagonsCleared / 60f;
        }

        public override int Level(int hexagonsCleared)
        {
            // The integer division floors the result: 0-29 cleared is level 1, and 30-59
            // is level 2.
            return 1 + hexagonsCleared / 30;
        }
    }
}
