namespace FractureHD.GamePlay.GameResult
{
    /// <summary>
    /// The outcome of one battle and the running tally of wins. Against the robot, the player is
    /// team one and the robot team two, so both sets of names read the same values.
    /// </summary>
    public class BattleResult : GameResultBase
    {
        public bool Team1Won { get; set; }
        public bool Team2Won { get; set; }
        public int Team1TotalWins { get; set; }
        public int Team2TotalWins { get; set; }
        public bool IsTie { get; set; }
        public int RobotLevel { get; set; }

        public bool PlayerWon
        {
            get { return Team1Won; }
            set { Team1Won = value; }
        }

        public bool RobotWon
        {
            get { return Team2Won; }
            set { Team2Won = value; }
        }

        public int PlayerWins
        {
            get { return Team1TotalWins; }
            set { Team1TotalWins = value; }
        }

        public int RobotWins
        {
            get { return Team2TotalWins; }
            set { Team2TotalWins = value; }
        }
    }
}
