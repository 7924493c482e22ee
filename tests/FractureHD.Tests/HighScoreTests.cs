using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FractureHD.HighScores;
using Xunit;

namespace FractureHD.Tests
{
    public class HighScoreTests
    {
        static readonly FieldInfo Loaded = typeof(HighScoreManager).GetField("_highScoreCollection", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly string Folder = Path.Combine(GameDriver.SaveFolder, "FractureHD");

        public HighScoreTests()
        {
            // The game (and with it the save folder of this test run) comes first.
            GameDriver.Instance.AtMenu();
        }

        /// <summary> As a new start of the program: nothing loaded yet. </summary>
        static HighScoreManager Restart()
        {
            Loaded.SetValue(null, null);
            return new HighScoreManager(null);
        }

        /// <summary>
        /// Reads the saved file only while no save runs (a save holds the manager's lock), as a
        /// read beside it would make the save's own read of the file fail.
        /// </summary>
        static void SaveAndWait(HighScoreManager manager, uint score)
        {
            manager.SaveHighScoresAsync();
            object saving = typeof(HighScoreManager).GetField("LockObject", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string main = Path.Combine(Folder, "highScores.file");
            for (int i = 0; i < 500; i++)
            {
                lock (saving)
                    if (File.Exists(main) && File.ReadAllText(main).Contains("<Score>" + score + "</Score>"))
                        return;
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void SavedScoresAreReadBackAfterARestartAndTheBackupStandsInForABrokenFile()
        {
            HighScoreManager manager = Restart();
            manager.HighScoreCollection.AddSinglePlayerHighScore(new SinglePlayerHighScore { GamerTag = "Guest", Score = 424242, Level = 3 });
            SaveAndWait(manager, 424242);
            manager.HighScoreCollection.AddCooperativeScore(new CooperativeHighScore { GamerTags = new List<string> { "Guest", "Guest" }, Score = 434343 });
            SaveAndWait(manager, 434343);
            Assert.True(File.Exists(Path.Combine(Folder, "highScoresBackup.file")));

            HighScoreCollection reloaded = Restart().HighScoreCollection;
            Assert.Contains(reloaded.SinglePlayerScores, s => s.Score == 424242 && s.GamerTag == "Guest" && s.Level == 3);
            Assert.Contains(reloaded.CooperativeScores, s => s.Score == 434343 && s.GetGamerTags == "Guest, Guest");

            File.WriteAllText(Path.Combine(Folder, "highScores.file"), "not a score table");
            reloaded = Restart().HighScoreCollection;
            Assert.Contains(reloaded.SinglePlayerScores, s => s.Score == 424242);
            Assert.DoesNotContain(reloaded.CooperativeScores, s => s.Score == 434343);
        }

        [Fact]
        public void AllScoresAreRankedTogetherAndEachListIsCapped()
        {
            var collection = new HighScoreCollection();
            for (uint i = 1; i <= 101; i++)
            {
                collection.AddSinglePlayerHighScore(new SinglePlayerHighScore { GamerTag = "Guest", Score = i });
                collection.AddCooperativeScore(new CooperativeHighScore { GamerTags = new List<string> { "Guest" }, Score = 1000 + i });
            }
            Assert.Equal(100, collection.SinglePlayerScores.Count);
            Assert.Equal(101u, collection.SinglePlayerScores[0].Score);
            Assert.Equal(100, collection.CooperativeScores.Count);
            Assert.Equal(1101u, collection.CooperativeScores[0].Score);

            Loaded.SetValue(null, collection);
            List<IHighScore> all = new HighScoreManager(null).GetAll();
            Assert.IsType<CooperativeHighScore>(all[0]);
            Assert.Equal(1101u, all[0].Score);
            Assert.Equal(101u, all[100].Score);
            Restart();
        }

        [Fact]
        public void ABattleRecordIsKeptOncePerGamerTag()
        {
            var collection = new HighScoreCollection();
            collection.UpdateBattleRecord(new BattleRecord { GamerTag = "Guest" });
            var again = new BattleRecord { GamerTag = "Guest" };
            collection.UpdateBattleRecord(again);
            collection.UpdateBattleRecord(new BattleRecord { GamerTag = "Other" });
            Assert.Equal(2, collection.BattleRecords.Count);
            Assert.Same(again, collection.GetBattleRecord("Guest"));

            BattleRecord unknown = collection.GetBattleRecord("Nobody");
            Assert.Equal("Nobody", unknown.GamerTag);
            Assert.Equal(2, collection.BattleRecords.Count);
        }
    }
}
