/*
 * Shows a trial mode overlay: a transparent background fades in, then a purchase prompt image
 * appears and the screen waits for pad input. After the fade, Update checks the four pads in
 * order. B sends the flow menu back to single player selection and closes the screen without its
 * follow-up screen. A opens sign-in or the marketplace for that pad and keeps the screen up. Once
 * the game is no longer in trial mode, Expire pushes the follow-up screen given to the constructor
 * and the screen reports itself expired.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using FractureHD.ControllerMonitor;
using FractureHD.SharedGameScreenElements;
using FractureHD.Common;

namespace FractureHD
{
    public class NagScreen : IGameScreen, IGameDrawableComponent
    {
        #region Fields

        protected readonly GameSystem gameSystem;
        /// <summary>
        /// Pushed onto the screen manager when the screen expires, unless a B press cleared it
        /// first.
        /// </summary>
        protected IGameScreen _nextGameScreen;
        /// <summary>
        /// One monitor per pad, PlayerIndex.One to Four, so any player can answer the prompt.
        /// </summary>
        protected readonly PlayerIndexMonitor[] _playerMonitors;
        protected readonly TransparentBackground _background = new TransparentBackground(0, 0, 0, 0, 128, 5);
        /// <summary>
        /// Set by Expire and never reset, which keeps the follow-up screen from being pushed twice.
        /// </summary>
        protected bool _isExpired;

        #endregion

        #region Initialization

        public NagScreen(GameSystem gameSystem, IGameScreen nextGameScreen)
        {
            this.gameSystem = gameSystem;
            this._nextGameScreen = nextGameScreen;
            
            this._playerMonitors = new PlayerIndexMonitor[4];
            this._playerMonitors[0] = new PlayerIndexMonitor(PlayerIndex.One);
            this._playerMonitors[1] = new PlayerIndexMonitor(PlayerIndex.Two);
            this._playerMonitors[2] = new PlayerIndexMonitor(PlayerIndex.Three);
            this._playerMonitors[3] = new PlayerIndexMonitor(PlayerIndex.Four);
        }

        #endregion

        #region Loop

        public virtual void Update(GameTime gameTime)
        {
            // Update background
            _background.Update();

            // Abort if in full version
            if (!Guide.IsTrialMode)
                this.Expire(true);

            // Check logic for advancing to next game screen
            if (_background.IsFadeComplete)
            {
                // Find out which player is showing the nag screen
                for (int i = 0; i < _playerMonitors.Length; i++)
                {
                    // Update player monitors
                    _playerMonitors[i].Update();
                    GamePadButtons buttons = _playerMonitors[i].currentState.Buttons;

                    // Did the player press backward?
                    if (buttons.B == ButtonState.Pressed)
                    {
                        // Return to title screen (single player)
                        gameSystem.flowMenu.SetToSinglePlayerSelection();
                        this.Expire(false);
                        return;
                    }
                    else if (_playerMonitors[i].currentState.Buttons.A == ButtonState.Pressed)
                    {
                        // Display purchase page
                        NagScreen.TryPurchase(_playerMonitors[i].playerIndex);
                        // The screen stays up after A. Only leaving trial mode or pressing B
                        // expires it.
                        return;
                    }
                }
            }
        }

        protected static void TryPurchase(PlayerIndex playerIndex)
        {
            // Check current player's signed-in profile
            SignedInGamer gamer = null;
            // A failed lookup is caught and leaves gamer null, so it is handled as not signed in.
            try
            {
                gamer = Gamer.SignedInGamers[playerIndex];
            }
            catch (Exception)
            {
            }

            // Display sign-in page if the profile is null
            if (gamer == null)
            {
                // Guide calls are made only while the Guide is hidden. ShowSignIn asks for four
                // panes and does not require online profiles.
                if (!Guide.IsVisible)
                    Guide.ShowSignIn(4, false);
                return;
            }

            // Check if the guide is visible and that the profile has permission to purchase
            if (gamer.Privileges.AllowPurchaseContent && !Guide.IsVisible)
                // Display purchase page
                Guide.ShowMarketplace(gamer.PlayerIndex);
        }

        /// <summary>
        /// Passing false drops the follow-up screen. The _isExpired check means the follow-up is
        /// pushed at most once, however often this runs.
        /// </summary>
        protected void Expire(bool allowNextGameScreen)
        {
            // Abort next game screen if necessary
            if (!allowNextGameScreen)
                this._nextGameScreen = null;

            // Check whether this has already expired
            if (this._isExpired)
                return;

            // Add next game screen
            if (this._nextGameScreen != null)
                this.gameSystem.GameScreenManagerInstance.AddGameScreen(this._nextGameScreen);

            this._isExpired = true;
        }

        #endregion

        #region IGameScreen Members

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            // This screen is updated only while it is the top layer.
            get { return IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer; }
        }

        public bool IsTransparent
        {
            // Reports itself as transparent so it can sit over the screen beneath.
            get { return true; }
        }

        public bool IsExpired
        {
            get { return this._isExpired; }
        }

        #endregion

        #region Render

        public void DrawRenderTargets()
        {
        }

        public void Draw()
        {
            // Uses the camera's scaled matrix, the same one GameSystem uses for its sprite batch.
            CommonRegistry.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, this.gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
            // The prompt image is drawn after the background, once the fade completes and its
            // texture has loaded. Its rectangle is centered in 1920x1080: 167 + 1586 + 167 = 1920
            // and 83 + 914 + 83 = 1080.
            this._background.Draw(CommonRegistry.SpriteBatch);
            
            // Display nag screen
            if (this._background.IsFadeComplete && TextureLibrary.NagScreen != null)
                CommonRegistry.SpriteBatch.Draw(TextureLibrary.NagScreen, new Rectangle(167, 83, 1586, 914), Color.White);
            
            CommonRegistry.SpriteBatch.End();
        }

        #endregion
    }
}
