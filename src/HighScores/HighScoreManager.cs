/*
 * Loads and saves a single high score collection held in a static field and shared by all
 * instances. Loading, either from the constructor or on a background thread, reads the main file,
 * falls back to the backup file, and otherwise starts an empty collection. Every load and save
 * runs under the same lock, so they never overlap, and a load that finds the collection already
 * present returns at once. Saving copies the current main file into the backup before writing the
 * new main file. Storage and serialization errors are swallowed throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace FractureHD.HighScores
{
    /// <summary>
    /// Manages loading and saving of high scores.
    /// </summary>
    public sealed class HighScoreManager
    {
        #region Members

        private const string SavedScoresFileMain = "highScores.file";
        private const string SavedScoresFileBackup = "highScoresBackup.file";
        /// <summary>
        /// This is null until the first load finishes; after that, further loads do nothing.
        /// </summary>
        private static HighScoreCollection _highScoreCollection;

        private static readonly object LockObject = new object();

        public HighScoreCollection HighScoreCollection
        {
            get { return _highScoreCollection; }
        } 
        #endregion

        #region Constructor

        public HighScoreManager(GameSystem gameSystem)
        {
            //load high score collection
            if (_highScoreCollection == null)
            {                
                // If a background load currently holds the lock, this waits for it and then
                // returns early because the collection is no longer null.
                LoadHighScoreCollection();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Combines the single-player and cooperative scores into one new list, ordered by the
        /// scores' own default comparison; it expects the collection to be loaded already.
        /// </summary>
        public List<IHighScore> GetAll()
        {
            var returnList = new List<IHighScore>();

            foreach (var score in HighScoreCollection.SinglePlayerScores)
            {
                returnList.Add(score);
            }
            foreach (var score in HighScoreCollection.CooperativeScores)
            {
                returnList.Add(score);
            }

            returnList.Sort();
            return returnList;
        }
        
        #region High Score Loading and Saving HelperMethods
        /// <summary>
        /// Starts loading on a new thread and returns immediately; a failure to start the thread is
        /// ignored.
        /// </summary>
        public static void LoadHighScoreCollectionAsync()
        {
            try
            {
                var thread = new Thread(LoadHighScoreCollection);
                thread.Start();
            }
            catch (Exception)
            {
            }
        }

        private static void LoadHighScoreCollection()
        {
            lock (LockObject)
            {
                if (_highScoreCollection != null)
                {
                    return;
                }

                // Any exception, including one from opening storage, leaves an empty collection
                // rather than null, so a completed load never leaves the field null.
                try
                {
                    using (var storageContainerWrapper = new StorageContainerWrapper())
                    {
                        _highScoreCollection = LoadHighScoreCollection(storageContainerWrapper.Container,
                                                                       SavedScoresFileMain);

                        if (_highScoreCollection == null)
                        {
                            _highScoreCollection = LoadHighScoreCollection(storageContainerWrapper.Container,
                                                                          SavedScoresFileBackup);
                        }

                        if (_highScoreCollection == null)
                        {
                            _highScoreCollection = new HighScoreCollection();
                        }
                    }
                }
                catch (Exception)
                {
                    _highScoreCollection = new HighScoreCollection();
                }
            }
        }

        private static HighScoreCollection LoadHighScoreCollection(StorageContainer storageContainer, string path)
        {
            // The loader above already holds this lock when it calls here; C# locks can be
            // re-entered on the same thread.
            lock (LockObject)
            {
                // Returning null here, or after a failed read or deserialization, makes the caller
                // try the backup file or create a new collection.
                if (storageContainer.FileExists(path) == false)
                {
                    return null;
                }

                try
                {
                    using (Stream readData = storageContainer.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        var mySerializer = new XmlSerializer(typeof(HighScoreCollection));
                        return (HighScoreCollection)mySerializer.Deserialize(readData);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns at once; the save runs on its own thread and waits on the shared lock, so it
        /// cannot overlap a load or another save.
        /// </summary>
        public void SaveHighScoresAsync()
        {
            try
            {
                var thread = new Thread(SaveHighScores);
                thread.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Save high scores to isolated storage
        /// </summary>
        private static void SaveHighScores()
        {
            lock (LockObject)
            {
                try
                {
                    using (var storageContainerWrapper = new StorageContainerWrapper())
                    {
                        var storageContainer = storageContainerWrapper.Container;

                        // remove any backup file
                        if (storageContainer.FileExists(SavedScoresFileBackup))
                        {
                            storageContainer.DeleteFile(SavedScoresFileBackup);
                        }

                        // backup the main file
                        if (storageContainer.FileExists(SavedScoresFileMain))
                        {
                            using (Stream writeBackupData = storageContainer.CreateFile(SavedScoresFileBackup))
                            {
                                using (Stream readMainData = storageContainer.OpenFile(SavedScoresFileMain, FileMode.Open, FileAccess.Read, FileShare.None))
                                {
                                    var bytes = new byte[readMainData.Length];
                                    readMainData.Read(bytes, 0, (int)readMainData.Length);
                                    writeBackupData.Write(bytes, 0, bytes.Length);
                                }
                            }
                            storageContainer.DeleteFile(SavedScoresFileMain);
                        }

                        using (Stream writeData = storageContainer.CreateFile(SavedScoresFileMain))
                        {
                            var mySerializer = new XmlSerializer(typeof(HighScoreCollection));
                            // Also locks the collection object itself, so code elsewhere that
                            // holds the same lock cannot change the collection during
                            // serialization.
                            lock (_highScoreCollection)
                                mySerializer.Serialize(writeData, _highScoreCollection);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        } 
        #endregion

        #endregion
    }
}
