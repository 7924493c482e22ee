/*
 * Runs a logo screen on a frame counter: Update counts frames and calls the three abstract hooks
 * at fixed counts, and Draw derives the logo's opacity from the same counter. With 60 fade frames
 * and 120 hold frames, the hold action runs at frame 60, the hold-end action at 180, and expiry
 * with its action at 240. Subclasses supply the texture, its size and the three hooks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Common;

namespace FractureHD.TitleScreens
{
    /// <summary>
    /// Shows a centred logo: it fades in, holds, fades out, and then expires and runs the
    /// expiration action.
    /// </summary>
    public abstract class TitleScreenBase : IGameScreen
    {
        const int fadeFrames = 60, holdFrames = 120;

        protected readonly GameSystem gameSystem;
        int frame;
        bool isExpired;

        protected TitleScreenBase(GameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
        }

        protected abstract int ImageWidth { get; }
        protected abstract int ImageHeight { get; }
        protected abstract Texture2D Texture { get; }
        protected abstract void ApplyHoldAction();
        protected abstract void ApplyHoldEndAction();
        protected abstract void ApplyExpirationAction();

        public void Update(GameTime gameTime)
        {
            // Once expired the counter stops at 240. Each hook fires only when frame equals its
            // exact count, so it runs at most once.
            if (isExpired)
                return;
            frame++;
            if (frame == fadeFrames)
                ApplyHoldAction();
            else if (frame == fadeFrames + holdFrames)
                ApplyHoldEndAction();
            else if (frame == fadeFrames * 2 + holdFrames)
            {
                isExpired = true;
                ApplyExpirationAction();
            }
        }

        public void DrawRenderTargets()
        {
        }

        public void Draw()
        {
            if (Texture == null)
                return;
            // Opacity rises over the fade in and falls over the fade out.
            int fromEdge = System.Math.Min(frame, fadeFrames * 2 + holdFrames - frame);
            // At frame 30, fromEdge is 30 and alpha is 255 * 0.5 truncated to 127. Through the
            // hold, fromEdge is above 60 and the clamp keeps alpha at 255. At frame 240 it is back
            // to 0.
            byte alpha = (byte)(255 * MathHelper.Clamp((float)fromEdge / fadeFrames, 0, 1));
            CommonRegistry.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
            // The rectangle is centred in 1920 by 1080 coordinates, which the matrix given to
            // Begin then transforms. For example, an 800-wide image starts at x 560.
            CommonRegistry.SpriteBatch.Draw(Texture, new Rectangle((1920 - ImageWidth) / 2, (1080 - ImageHeight) / 2, ImageWidth, ImageHeight), new Color((byte)255, (byte)255, (byte)255, alpha));
            CommonRegistry.SpriteBatch.End();
        }

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            get { return IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer; }
        }

        public bool IsTransparent
        {
            get { return true; }
        }

        public bool IsExpired
        {
            get { return isExpired; }
        }
    }
}
