/*
 * Computer opponent whose difficulty level, from 1 to 10, sets a move delay and a number of frames
 * to wait before acting; it reports no chance of a mistake.
 */
using FractureHD.Entities;
using System;
namespace FractureHD.GamePlay
{
    public class UserControlManagerRobot : UserControlManagerRobotBase
    {
        private readonly int level;

        private TimeSpan moveDelay;

        public UserControlManagerRobot(int startPositionOrdinalX,
                                       bool allowAutomaticReposition,
                                       Hexagon[,] grid,
                                       GameSystem gameSystem,
                                       GameBoardBase gameBoard,
                                       int level)
            : base(startPositionOrdinalX, allowAutomaticReposition, grid, gameSystem, gameBoard)
        {
            //correct for index bounds
            this.level = ClampValues(level);

            //set self variables
            const int BaseMoveDelay = 300;
            // The delay is 300 ms plus 100 ms for each step below level 10: level 10 gives 300 ms
            // and level 1 gives 1200 ms.
            int levelDelay = (10 - level) * 100;
            int delayTotal = BaseMoveDelay + levelDelay;
            moveDelay = new TimeSpan(0, 0, 0, 0, delayTotal);
        }

        /// <summary>
        /// Less than 10. Bot is perfect.
        /// </summary>
        protected override byte ChanceOfMistake
        {
            get { return 0; }
        }

        protected override int InitialDelayFrames
        {
            // Level 1 waits 180 frames and level 10 waits none.
            get { return (10 - level) * 20; }
        }

        /// <summary>
        /// Restricts any input to the range 1 to 10: for example, 0 becomes 1 and 15 becomes 10.
        /// </summary>
        private int ClampValues(int value)
        {
            if (value > 10)
            {
                value = 10;
            }
            if (value < 1)
            {
                value = 1;
            }
            return value;
        }
    }
}
