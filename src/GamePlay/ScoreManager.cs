/*
 * Tracks a score with a combo boost. Each scoring event earns the value at the current boost
 * position in Scores and moves the position up, capped at the last entry. Update lowers the
 * position one place after every 70 frames without an event, and eases DisplayedScore toward Score
 * for a counting-up display. A remote instance instead has Score set directly through TrySetScore.
 */
namespace FractureHD.GamePlay
{
    public sealed class ScoreManager
    {
        private const int framesToDecrimentScoreBoostPosition = 70;

        private bool _isRemote;

        private static readonly int[] Scores = new[] { 1, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95 };

        private int ScoreBoostPosition;

        public int Score { get; private set; }
        public int DisplayedScore { get; private set; }

        /// <summary>
        /// We set the Score directly and go to the Displayed value because we want to translate from server score directly into what the player sees.
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        public bool TrySetScore(int score)
        {
            // Only remote managers accept a direct score; local ones refuse it and return false.
            if (!_isRemote)
            {
                return false;
            }

            this.Score = score;
            return true;
        }

        public int CurrentScoreBoostValue
        {
            get
            {
                return Scores[ScoreBoostPosition];
            }
        }

        private int framesSinceLastDecrimentOrEvent;

        public ScoreManager(bool isRemote)
        {
            _isRemote = isRemote;
        }

        public int RegisterScoringEventReturnEventScoreValue()
        {
            // The value is read before advancing, so a chain earns 1, then 5, then 10, and so on,
            // reaching 95 on the twentieth event and staying there.
            int eventScoreValue = Scores[ScoreBoostPosition];

            // An event restarts the 70-frame decay timer.
            framesSinceLastDecrimentOrEvent = 0;

            ScoreBoostPosition++;
            if (ScoreBoostPosition >= Scores.Length)
            {
                ScoreBoostPosition = Scores.Length - 1;
            }

            Score += eventScoreValue;

            return eventScoreValue;
        }

        public void Update()
        {
            //Incriment frames since 
            framesSinceLastDecrimentOrEvent++;
            if (framesSinceLastDecrimentOrEvent >= framesToDecrimentScoreBoostPosition)
            {
                framesSinceLastDecrimentOrEvent = 0;
                ScoreBoostPosition--;
                if (ScoreBoostPosition < 0)
                {
                    ScoreBoostPosition = 0;
                }
            }

            if (this.Score > DisplayedScore)
            {
                int dif = Score - DisplayedScore;

                // Closes a tenth of the gap per frame, at least 1. A gap of 95 adds 9, and a gap
                // of 7 adds 1. DisplayedScore only rises, so a lower Score leaves it where it is.
                int scoreToTransition = dif / 10;

                if (scoreToTransition <= 0)
                {
                    DisplayedScore += 1;
                }
                else
                {
                    DisplayedScore += scoreToTransition;
                }
            }
        }
    }
}
