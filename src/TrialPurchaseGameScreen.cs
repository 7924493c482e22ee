/*
 * Abstract popup timed by the wall clock from the moment it is constructed, not by game time. Once
 * more than five seconds have passed, it opens the marketplace offer for its player a single time,
 * and after more than ten seconds it marks itself expired. Subclasses only supply Draw. It reports
 * itself as transparent and asks to be updated while partially visible.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace FractureHD
{
    /// <summary>
    /// Each type of trial purchase screen must inherit from this base class.
    /// It implements the common logic of a time-limited popup screen that
    /// tries to encourage the player to purchase the game.
    /// </summary>
    public abstract class TrialPurchaseGameScreen : IGameScreen, IGameDrawableComponent
    {        
        private static readonly TimeSpan delayBeforePurchasePrompt = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan delayAfterPurchasePrompt = TimeSpan.FromSeconds(5);

        private bool hasLaunchedMarketplaceOffer;

        private readonly DateTime launched = DateTime.UtcNow;
        private readonly PlayerIndex playerIndex;
        private bool isExpired;

        public abstract void Draw();

        public bool IsExpired
        {
            get 
            {
                return isExpired;                
            }            
        }

        public bool IsTransparent
        {
            get { return true; }
        }

        private IGameScreenUpdateRequirements updateRequirements = IGameScreenUpdateRequirements.UpdateWhenPartiallyVisible;

        public TrialPurchaseGameScreen(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;            
        }

        public void DrawRenderTargets()
        {

        }

        public void Update(GameTime gameTime)
        {
            // Expiry is checked first, so if the first update comes after ten seconds the screen
            // expires without ever showing the offer.
            if (DateTime.UtcNow - launched > delayBeforePurchasePrompt + delayAfterPurchasePrompt)
            {
                isExpired = true;
                return;
            }

            if ((DateTime.UtcNow - launched > delayBeforePurchasePrompt) && (hasLaunchedMarketplaceOffer == false))
            {
                ShowMarketplaceOffer();
                // This flag is set after the call so the offer opens only once, even though Update
                // keeps running until the screen expires.
                hasLaunchedMarketplaceOffer = true;
            }
        }

        private void ShowMarketplaceOffer()
        {
            Guide.ShowMarketplace(playerIndex);
        }

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            get { return updateRequirements; }
        }
    }
}
