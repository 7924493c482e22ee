/*
 * Base high score record with score, time and level, ordered so that higher scores sort first;
 * subclasses supply the gamer tag text.
 */
using System;
using FractureHD.HighScores;
using System.Xml.Serialization;

namespace FractureHD.HighScores
{
    public abstract class HighScore : IComparable, IHighScore
    {
        public abstract string GetGamerTags
        { 
            get; 
            
        }


        #region Properties

        public uint Score
        {
            get;
            set;
        }

        public TimeSpan Time
        {
            get;
            set;
        }

        public uint Level
        {
            get;
            set;
        }

        #endregion

        #region Comparisons

        public int CompareTo(object obj)
        {
            // A non-HighScore, null included, compares as 1, putting this record after it; equal
            // scores compare as 0 whatever their time or level.
            if (obj as HighScore == null)
            {
                return 1;
            }

            if (Score > ((HighScore)obj).Score)
            {
                return -1;
            }

            if (Score < ((HighScore)obj).Score)
            {
                return 1;
            }

            return 0;
        }

        #endregion


    }
}
