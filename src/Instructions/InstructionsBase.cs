/*
 * A transparent overlay showing two full-screen instruction pages, driven by a stage machine. Page
 * 1 slides down and fades in over 30 frames. An A press cross-fades to page 2 over 30 frames.
 * Another press slides page 2 up and fades it out over 30 frames, then adds the next screen and
 * marks this one expired. Update reads the pads and changes the stage, then SetAlphaAndOffset
 * advances the animation by one frame; Draw only renders those values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FractureHD.ControllerMonitor;
using FractureHD.SharedGameScreenElements;
using FractureHD.Common;

namespace FractureHD.Instructions
{
    public abstract class InstructionsBase : IGameScreen, IGameDrawableComponent
    {
        protected enum Stage
        {
            FadingIn,
            Page1,
            FadePage,
            Page2,
            FadingOut,
            Expiring,
        }

		/// <summary>
		/// One monitor per player passed in. A fresh press of A on any of them advances the pages.
		/// </summary>
		private readonly PlayerIndexMonitor[] playerMonitors;
		private readonly TransparentBackground background = new TransparentBackground(0, 0, 0, 0, 128, 5);


		private IGameScreenUpdateRequirements updateRequirements = IGameScreenUpdateRequirements.UpdateWhenPartiallyVisible;
        private readonly IGameScreen NextGameScreen;
		protected Stage CurrentStage = Stage.FadingIn;
		protected GameSystem gameSystem;
		protected bool isExpired;
		protected byte alpha = 0;
		protected int yOffset = 0;

        /// <summary>
        /// These are uint, so 90 / total is integer division: 30 gives 3 degrees per frame. A total
        /// that does not divide 90 is truncated; for example, 40 gives 2 degrees per frame, and the
        /// fade ends at 78°.
        /// </summary>
        protected readonly uint framesFadeInTotal = 30;
        protected readonly uint framesFadeOutTotal = 30;
        protected readonly uint framesFadePageTotal = 30;

        /// <summary>
        /// Used only during FadePage, where the two pages are drawn with separate alphas.
        /// </summary>
        byte page1Alpha = 0;
        byte page2Alpha = 0;
        uint framesFadeInCurrent = 0;
        uint framesFadeOutCurrent = 0;
        uint framesFadePageCurrent = 0;

        protected int ImageHeight
        {
            get { return 1080; }
        }

        protected int ImageWidth
        {
            get { return 1920; }
        }
                        
        protected Microsoft.Xna.Framework.Graphics.Texture2D Page2
        {
            get { return TextureLibrary.InstructionsPage2; }
        }
               
        protected Microsoft.Xna.Framework.Graphics.Texture2D Page1
        {
            // Page1 and Page1Highlight both return the highlight texture, so the plain page 1
            // image is never drawn here.
            get { return TextureLibrary.InstructionsPage1Highlight; }
        }

        protected Microsoft.Xna.Framework.Graphics.Texture2D Page1Highlight
        {
            get { return TextureLibrary.InstructionsPage1Highlight; }
        }

        /// <summary>
        /// Each monitor is updated once here, so the first Update compares against the pad state at
        /// creation.
        /// </summary>
        protected InstructionsBase(GameSystem gameSystem, IGameScreen nextGameScreen, PlayerIndex[] players)
		{
            this.gameSystem = gameSystem;
			this.NextGameScreen = nextGameScreen;
            playerMonitors = new PlayerIndexMonitor[players.Length];
			for (int playerIndex = 0; playerIndex < players.Length; playerIndex++) {
				playerMonitors[playerIndex] = new PlayerIndexMonitor (players [playerIndex]);
				playerMonitors [playerIndex].Update ();
			}

            // Sets the first frame's values. At frame 0, sin 0 gives yOffset 1080 (off-screen) and
            // alpha 0, so a Draw before the first Update shows nothing.
            SetAlphaAndOffset();
		}
        
        #region IGameScreen Implementation
        
		public IGameScreenUpdateRequirements UpdateRequirements {
			get { return updateRequirements; }
		}

		public bool IsTransparent {
			get { return true; }
		}

		public bool IsExpired {
			get { return isExpired; }
		}

		public bool UpdateIfVisible {
			get { return false; }
		}

        #endregion
        
		/// <summary>
		/// When two pads press on the same frame, the first moves the stage on. The second then
		/// sees the new stage and its press is ignored.
		/// </summary>
		public void Update (GameTime gameTime)
		{
			background.Update ();

			for (int i = 0; i < playerMonitors.Length; i++) {
				playerMonitors [i].Update ();

                if (CurrentStage == Stage.Page1)
                {
                    if (playerMonitors[i].currentState.Buttons.A == ButtonState.Pressed)
                    {
                        // Fires on the press edge only, so an A held from the screen before, or
                        // held on through the cross-fade, does not turn a page.
                        if (playerMonitors[i].previousGamePadState.Buttons.A == ButtonState.Released)
                        {
                            CurrentStage = Stage.FadePage;
                        }
                    }
                }
                else if (CurrentStage == Stage.Page2)
                {
                    if (playerMonitors[i].currentState.Buttons.A == ButtonState.Pressed)
                    {
                        if (playerMonitors[i].previousGamePadState.Buttons.A == ButtonState.Released)
                        {
                            CurrentStage = Stage.FadingOut;
                            // The background fades out together with page 2.
                            background.SetFadeTarget(0);
                        }
                    }
                }
            }

            SetAlphaAndOffset();
		}
        
        void SetAlphaAndOffset()
        {
            switch (CurrentStage)
            {
                case Stage.FadingIn:
                    // For example, at frame 15 the angle is 45° and sin ≈ 0.707, giving yOffset
                    // 1080 − 763 = 317 and alpha 180. The last frame computed is 29 (87°); after
                    // that Page1 sets 255 and 0.
                    yOffset = ImageHeight - (int)(Math.Sin(DegreesToRadians(90 / framesFadeInTotal * framesFadeInCurrent)) * ImageHeight);
                    alpha = ConstrainToByte(Math.Sin(DegreesToRadians(90 / framesFadeInTotal * framesFadeInCurrent)) * 255);
                    framesFadeInCurrent++;
                    if (framesFadeInCurrent >= framesFadeInTotal) CurrentStage = Stage.Page1;
                    break;
                case Stage.Page1:
                    alpha = 255;
                    yOffset = 0;
                    break;
                case Stage.FadePage:
                    // Adding 90 degrees turns the sine into a cosine, so page 1 fades from 255 to
                    // 0. The clamp keeps any negative sine at 0.
                    page1Alpha = ConstrainToByte(Math.Sin(DegreesToRadians(90 / framesFadePageTotal * framesFadePageCurrent + 90.0F)) * 255);
                    // Page 2 takes the complement, so the two alphas always sum to 255.
                    page2Alpha = (byte)(255 - page1Alpha);
                    framesFadePageCurrent++;
                    if (framesFadePageCurrent >= framesFadePageTotal)
                    {
                        CurrentStage = Stage.Page2;
                    }
                    break;
                case Stage.Page2:
                    alpha = 255;
                    yOffset = 0;
                    break;
                case Stage.FadingOut:
                    // The offset goes negative, so page 2 slides upward, while its alpha follows
                    // the cosine. At frame 15 this gives yOffset −763 and alpha 180.
                    yOffset = -(int)(Math.Sin(DegreesToRadians(90 / framesFadeOutTotal * framesFadeOutCurrent)) * ImageHeight);
                    alpha = ConstrainToByte(Math.Sin(DegreesToRadians(90 / framesFadeOutTotal * framesFadeOutCurrent + 90.0F)) * 255);
                    framesFadeOutCurrent++;
                    if (framesFadeOutCurrent >= framesFadeOutTotal)
                    {
                        // The next screen is added before this one reports itself expired.
                        ApplyExpirationAction();
                        isExpired = true;
                        CurrentStage = Stage.Expiring;
                    }
                    break;
                case Stage.Expiring:
                    alpha = 0;
                    break;
            }
        }

        /// <summary>
        /// Nothing is drawn off-screen; all drawing happens in Draw.
        /// </summary>
        public void DrawRenderTargets()
        {
        }

		public void Draw ()
		{
			// NonPremultiplied blending lets the colour's alpha fade the textures. The camera's
			// scaled matrix is applied to the 1920×1080 layout coordinates used below.
			CommonRegistry.SpriteBatch.Begin (Microsoft.Xna.Framework.Graphics.SpriteSortMode.Immediate, 
                Microsoft.Xna.Framework.Graphics.BlendState.NonPremultiplied, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, 
                Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);

			background.Draw (CommonRegistry.SpriteBatch);

            switch (CurrentStage)
            {
                case Stage.FadingIn:
                case Stage.Page1:
                    // The rectangle centres the image on a 1920×1080 canvas. With the current
                    // sizes it is (0, 0, 1920, 1080), moved down by yOffset as the page slides in.
                    if(Page1 != null) 
                        CommonRegistry.SpriteBatch.Draw(Page1, new Rectangle(1920 / 2 - ImageWidth / 2, 1080 / 2 - ImageHeight / 2 + yOffset, ImageWidth, ImageHeight), new Color(255, 255, 255, (int)alpha));
                    break;
                case Stage.FadePage:
                    // During the cross-fade, both pages are drawn in place with no offset.
                    if (Page1 != null) 
                        CommonRegistry.SpriteBatch.Draw(Page1, new Rectangle(1920 / 2 - ImageWidth / 2, 1080 / 2 - ImageHeight / 2, ImageWidth, ImageHeight), new Color(255, 255, 255, (int)page1Alpha));
                    if (Page2 != null) 
                        CommonRegistry.SpriteBatch.Draw(Page2, new Rectangle(1920 / 2 - ImageWidth / 2, 1080 / 2 - ImageHeight / 2, ImageWidth, ImageHeight), new Color(255, 255, 255, (int)page2Alpha));
                    break;
                case Stage.Page2:
                case Stage.FadingOut:
                case Stage.Expiring:
                    if (Page2 != null) 
                        CommonRegistry.SpriteBatch.Draw(Page2, new Rectangle(1920 / 2 - ImageWidth / 2, 1080 / 2 - ImageHeight / 2 + yOffset, ImageWidth, ImageHeight), new Color(255, 255, 255, (int)alpha));
                    break;
            }
            
			CommonRegistry.SpriteBatch.End ();
		}

        /// <summary>
        /// Clamps to 0–255 and rounds to the nearest value. For example, 254.6 gives 255 and −0.3
        /// gives 0.
        /// </summary>
        protected byte ConstrainToByte(double inputValue)
        {
            if (inputValue > 255) return (byte)255;
            if (inputValue < 0) return (byte)0;
            return (byte)Math.Round(inputValue);
        }

        protected static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

		/// <summary>
		/// With no next screen, the overlay simply disappears when it expires.
		/// </summary>
		void ApplyExpirationAction()
		{
			if (NextGameScreen != null) {
                gameSystem.GameScreenManagerInstance.AddGameScreen(NextGameScreen);
			}
		}
	}
}
