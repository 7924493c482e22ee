/*
 * Holds the single-player scores, cooperative scores and battle records in public lists. After
 * each add, the two score lists are sorted by the scores' own ordering and cut to the first 100.
 * Battle records are kept one per gamer tag by replacing or appending. A lookup for an unknown tag
 * returns a new record without storing it.
 */
using System;
using System.Collections.Generic;

namespace FractureHD.HighScores
{
    public sealed class HighScoreCollection
    {
        public List<SinglePlayerHighScore> SinglePlayerScores = new List<SinglePlayerHighScore>();
        public List<CooperativeHighScore> CooperativeScores = new List<CooperativeHighScore>();
        public List<BattleRecord> BattleRecords = new List<BattleRecord>();

        private const int MaxScores = 100;

        /// <summary>
        /// GetRange builds a new list holding the first 100 entries and assigns it to the field.
        /// Any reference taken to the old list still sees the untrimmed entries.
        /// </summary>
        public void Clean()
        {
            // Sort relies on the scores' own comparison to put the kept entries first.
            SinglePlayerScores.Sort();
            if (SinglePlayerScores.Count > MaxScores)
                SinglePlayerScores = SinglePlayerScores.GetRange(0, MaxScores);

            CooperativeScores.Sort();
            if (CooperativeScores.Count > MaxScores)
                CooperativeScores = CooperativeScores.GetRange(0, MaxScores);
        }

        public void AddSinglePlayerHighScore(SinglePlayerHighScore score)
        {
            // Locked, as the save is, so a save on another thread never writes the lists while
            // they change.
            lock (this)
            {
                // A null score is not added, but the lists are still sorted and trimmed.
                if (score != null) SinglePlayerScores.Add(score);
                Clean();
            }
        }

        public void AddCooperativeScore(CooperativeHighScore score)
        {
            lock (this)
            {
                if (score != null) CooperativeScores.Add(score);
                Clean();
            }
        }

        /// <summary>
        /// Replaces every entry whose GamerTag matches. The flag is true once any match is found,
        /// and only when nothing matched is the record appended. A null record is ignored.
        /// </summary>
        public void UpdateBattleRecord(BattleRecord battleRecord)
        {
            if (battleRecord == null) return;
            bool newRecord = false;
            for (int i = 0; i < BattleRecords.Count; i++)
            {
                if (BattleRecords[i].GamerTag == battleRecord.GamerTag)
                {
                    BattleRecords[i] = battleRecord;
                    newRecord = true;
                }
            }

            if (!newRecord)
            {
                BattleRecords.Add(battleRecord);
            }
        }

        /// <summary>
        /// The fallback record carries only the gamer tag and is not added to BattleRecords. To
        /// keep it, the caller must pass it to UpdateBattleRecord.
        /// </summary>
        public BattleRecord GetBattleRecord(string gamerTag)
        {
            foreach (BattleRecord battlerecord in BattleRecords)
            {
                if (battlerecord.GamerTag == gamerTag)
                {
                    return battlerecord;
                }
            }

            BattleRecord b = new BattleRecord();
            b.GamerTag = gamerTag;
            return b;
        }
    }
}
