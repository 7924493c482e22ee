/*
 * Tints the full 1920 by 1080 screen with a fixed RGB color whose alpha moves toward a target.
 * Update moves the alpha by up to MaxFadeSpeed steps on each call, and stops exactly on the
 * target. IsFadeComplete turns true only on a later call that finds the alpha already at the
 * target. SetFadeTarget starts a new fade, and Draw stretches a white texture over the screen with
 * the current alpha.
 */
#region Using Statements


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace FractureHD.SharedGameScreenElements
{
    public class TransparentBackground
    {
        private static readonly Rectangle screenSize = new Rectangle(0, 0, 1920, 1080);

        private byte CurrentAlphaTransparency;
        private byte FadeTarget;
        private readonly byte MaxFadeSpeed;
        private readonly byte r;
        private readonly byte g;
        private readonly byte b;

        public bool IsFadeComplete { get; private set; }

        public TransparentBackground(byte r, byte g, byte b, byte startAlpha, byte targetAlpha, byte maxFadeSpeed)
        {
            IsFadeComplete = false;

            this.r = r;
            this.g = g;
            this.b = b;
            CurrentAlphaTransparency = startAlpha;
            FadeTarget = targetAlpha;
            MaxFadeSpeed = maxFadeSpeed;
        }

        public void SetFadeTarget(byte targetAlpha)
        {
            // Clears the flag so callers wait for the new fade, even when the target is unchanged.
            IsFadeComplete = false;
            FadeTarget = targetAlpha;
        }

        /// <summary>
        /// Stepping by one and checking after each step keeps the alpha from passing the target.
        /// With alpha 0, target 100 and speed 30, the values go 30, 60, 90, 100, and only the fifth
        /// call sets IsFadeComplete.
        /// </summary>
        public void Update()
        {
            if (FadeTarget > CurrentAlphaTransparency)
            {
                for (byte i = 0; i < MaxFadeSpeed; i++)
                {
                    CurrentAlphaTransparency++;
                    if (CurrentAlphaTransparency == FadeTarget)
                        return;
                }
                return;
            }

            if (FadeTarget < CurrentAlphaTransparency)
            {
                for (byte i = 0; i < MaxFadeSpeed; i++)
                {
                    CurrentAlphaTransparency--;
                    if (CurrentAlphaTransparency == FadeTarget)
                        return;
                }
                return;
            }

            IsFadeComplete = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Color's byte constructor uses the current alpha, so the tint is drawn over whatever
            // lies beneath.
            spriteBatch.Draw(TextureLibrary.WhiteSquare, screenSize, new Color(r, g, b, CurrentAlphaTransparency));
        }
    }
}
