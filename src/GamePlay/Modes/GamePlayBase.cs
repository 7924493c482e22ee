/*
 * Base for game modes that run as a game screen. Subclasses supply board, avatar, score, pause and
 * music pieces as abstract steps, and this class calls them in a set order. SetupGame, which a
 * subclass must call, runs the avatar, board, pause monitor, score module, player and start steps
 * in that order. Update works out play time as wall-clock time minus paused time, then runs the
 * music, fall speed, avatar and board steps.
 */
using System;
using Microsoft.Xna.Framework;
using FractureHD.Entities;
using FractureHD.GamePlay.Modes;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.GamePlay;
using Microsoft.Xna.Framework.GamerServices;
using FractureHD.BoolFonts;

using FractureHD.HighScores;
using FractureHD.GamePlay.PlayerSelection;
using FractureHD.Common;


namespace FractureHD.GamePlay.Modes
{
    public abstract class GamePlayBase : IGameScreen, IGameDrawableComponent
    {
        #region Field Region
        public TimeSpan GamePlayTimeElapsed;
        /// <summary>
        /// These are wall-clock times from DateTime.Now; play time is derived from them, not from
        /// GameTime.
        /// </summary>
        protected DateTime StartTime;
        protected TimeSpan TotalTimePaused;
        protected DateTime PauseTimeStart;

        protected bool IsPaused;
        protected bool isExpired;
        protected bool isExpiring;

        protected GameSystem gameSystem;
        protected PauseMonitor PauseMonitor;

        #endregion

        #region Abstract Methods

        protected abstract void SetMusic();


        public abstract void DrawRenderTargets();
        public abstract void Draw();

        protected abstract void SetupGameBoards();
        protected abstract void AddPlayers();
        protected abstract void SetupAvatars();
        protected abstract void SetupScoreDisplayModules();
        protected abstract void StartGame();
        protected abstract void SetupPauseMonitor();

        protected abstract void UpdateFallSpeed();
        protected abstract void UpdateAvatars(GameTime gameTime);
        protected abstract void UpdateGameBoards();



        #endregion

        #region Constructor
        protected GamePlayBase(GameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
           

        }
        #endregion

        #region Protected Methods

        protected void SetupGame()
        {
            // Later steps may depend on earlier ones; in Cooperative, AddPlayers uses the board
            // made by SetupGameBoards.
            StartTime = System.DateTime.Now;
            GamePlayTimeElapsed = new TimeSpan();
            TotalTimePaused = new TimeSpan();

            SetupAvatars();
            SetupGameBoards(); 
            SetupPauseMonitor();
            SetupScoreDisplayModules();
            AddPlayers();
            StartGame();


            
        }
        #endregion

        #region Public Methods

        //Call this when searching for players to join
        public void PauseGameTime()
        {
            // Calling this twice moves PauseTimeStart forward, so time between the two calls is
            // not counted as paused.
            IsPaused = true;
            PauseTimeStart = DateTime.Now;
        }

        public void UnPauseGameTime()
        {
            // Update calls this every frame, so without the guard the time since the last pause
            // start would be added again on each frame.
            if (!IsPaused)
            {
                return;
            }
            IsPaused = false;
            TotalTimePaused += DateTime.Now - PauseTimeStart;
           

        }

        public virtual void Update(GameTime gameTime)
        {
           
            // Any pause ends at the next Update, so paused time only builds up while Update is not
            // being called.
            UnPauseGameTime();
            PauseMonitor.Update();  //the pause monitor responds to signin and signout events

            // Example: 10 minutes since start with 2 minutes paused gives 8 minutes of play time.
            GamePlayTimeElapsed = DateTime.Now - StartTime - TotalTimePaused;
            SetMusic();
            UpdateFallSpeed();
            UpdateAvatars(gameTime);
            UpdateGameBoards();
        }

    

        #endregion

        #region Public Properties

        //must be called indirectly via the pausemonitor
        public void Abandon()
        {
            isExpired = true;
        }

        public bool IsExpired
        {
            get {return isExpired;}
        }

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            // Asks for updates only while this screen is the top layer.
            get { return IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer; }
        }

        public bool IsTransparent
        {
            get { return true; }
        }
        #endregion
    }
}
