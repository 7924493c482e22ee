/*
 * Draws a circular countdown dial whose coloured ring fills in proportion to an angle from 0 to
 * 360 degrees, tinted from green through yellow toward red, with a needle on top. SetDegree turns
 * the angle into rotations for the two halves of the ring. DrawRenderTargets then renders each
 * half, rotated about the dial centre, into its own half-width target, and the parts rotated out
 * of a target are clipped away. Draw composites background, the two tinted halves, the clock face
 * and the needle into the caller's open batch. Each frame, DrawRenderTargets has to run after
 * SetDegree and before Draw for the ring to match the angle.
 */
using System.Collections.Generic;
using FractureHD.Common;
using FractureHD.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay
{
    public sealed class Clock
    {
        private readonly GameSystem gameSystem;
        private readonly RenderTarget2D renderTargetLeft;
        private readonly RenderTarget2D renderTargetRight;
        /// <summary>
        /// Read when the Clock is constructed, so the graphics device must already be registered;
        /// both render targets are created on it.
        /// </summary>
        private readonly GraphicsDevice device = CommonRegistry.GraphicsDevice;
        private float rotationLeft;
        private float rotationRight;
        private float degree = 0;

        private const int width = 166;
        private const int height = 166;
        private const int textureBorder = 7;
        private const float degreesToRadiansMultiplier = (float)System.Math.PI / 180;

        /// <summary>
        /// Has 360 entries, one for each whole degree, so Draw can index it with the truncated
        /// angle.
        /// </summary>
        private static readonly Color[] colors = BuildFadeColorArray();

        private static readonly Rectangle clockDestination = new Rectangle(877, 54, width, height);
        private static readonly Rectangle clockSource = new Rectangle(187, textureBorder, width, height);
        private static readonly Rectangle bgSource = new Rectangle(367, textureBorder, width, height);
        private static readonly Rectangle needleSource = new Rectangle(547, textureBorder, width, height);
        private static readonly Vector2 needleOrigin = new Vector2(width / 2.0f, height / 2.0f);
        private static readonly Vector2 leftPositionVector = new Vector2(877, 54);
        private static readonly Vector2 rightPositionVector = new Vector2(960, 54);

        /// <summary>
        /// The left origin lies on the right edge of the left source half and the right origin on
        /// the left edge of the right half, so both halves turn about the dial centre.
        /// </summary>
        private static readonly Vector2 TextureOriginLeft = new Vector2(width / 2, height / 2);
        private static readonly Vector2 TextureOriginRight = new Vector2(0, height / 2);
        private static readonly Rectangle leftSource = new Rectangle(textureBorder, textureBorder, width / 2, height);
        private static readonly Rectangle rightSource = new Rectangle(width / 2 + textureBorder, textureBorder, width / 2, height);

        public Clock(GameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
            renderTargetLeft = new RenderTarget2D(device, width / 2, height, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
            renderTargetRight = new RenderTarget2D(device, width / 2, height, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
        }

        /// <summary>
        /// For 0–180 the left half is turned a full 180° out of its target, and the right half
        /// turns in from (180+degree)°. At 90 the right half sits at 270° and a quarter of the ring
        /// shows; at 180 it is at 0° and shows fully. Above 180 the right half stays whole and the
        /// left half turns by the angle itself.
        /// </summary>
        public void SetDegree(float degree)
        {
            this.degree = NormalizeDegree(degree);
            
            if (this.degree <= 180)
            {
                rotationLeft = (float)System.Math.PI;
                rotationRight = NormalizeDegree(180 + this.degree) * degreesToRadiansMultiplier;
                return;
            }
            if (this.degree <= 360)
            {
                rotationLeft = NormalizeDegree(this.degree) * degreesToRadiansMultiplier;
                rotationRight = 0;
            }
        }

        /// <summary>
        /// Calls Begin and End itself and switches the device's render target, so it cannot run
        /// inside an open batch on CommonRegistry.SpriteBatch. Clearing to transparent keeps the
        /// clipped-away parts see-through. Setting the target to null at the end restores drawing
        /// to the back buffer.
        /// </summary>
        public void DrawRenderTargets()
        {
            device.SetRenderTarget(renderTargetLeft);
            device.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Transparent, 1.0f, 0);
            if (TextureLibrary.TimerDisplay != null)
            {
                CommonRegistry.SpriteBatch.Begin();
                CommonRegistry.SpriteBatch.Draw(TextureLibrary.TimerDisplay, TextureOriginLeft, leftSource, Color.White, rotationLeft, TextureOriginLeft, 1, SpriteEffects.None, 1);
                CommonRegistry.SpriteBatch.End();
            }
            device.SetRenderTarget(renderTargetRight);
            device.Clear(ClearOptions.DepthBuffer | ClearOptions.Target, Color.Transparent, 1.0f, 0);
            if (TextureLibrary.TimerDisplay != null)
            {
                CommonRegistry.SpriteBatch.Begin();
                CommonRegistry.SpriteBatch.Draw(TextureLibrary.TimerDisplay, TextureOriginRight, rightSource, Color.White, rotationRight, TextureOriginRight, 1, SpriteEffects.None, 1);
                CommonRegistry.SpriteBatch.End();
            }
            device.SetRenderTarget(null);
        }

        public void Draw(int xOffset)
        {
            // The angle is kept in [0, 360) by SetDegree, so the index runs from 0 to 359.
            Color color = colors[(int)degree];
            Rectangle destination = clockDestination;
            destination.X += xOffset;
            if (TextureLibrary.TimerDisplay != null)
            {
                gameSystem.SpriteBatchInstance.Draw(TextureLibrary.TimerDisplay, destination, bgSource, Color.White);
            }

            Vector2 leftPosition = leftPositionVector;
            leftPosition.X += xOffset;
            
            Vector2 rightPosition = rightPositionVector;
            rightPosition.X += xOffset;
            
            // Render target contents can be lost when the device is lost or reset; the ring is
            // then skipped until DrawRenderTargets runs again.
            if (!renderTargetLeft.IsContentLost && !renderTargetRight.IsContentLost)
            {
                gameSystem.SpriteBatchInstance.Draw(renderTargetLeft, leftPosition, color);
                gameSystem.SpriteBatchInstance.Draw(renderTargetRight, rightPosition, color);
            }
            
            if (TextureLibrary.TimerDisplay != null)
            {
                gameSystem.SpriteBatchInstance.Draw(TextureLibrary.TimerDisplay, destination, clockSource, Color.White);
            }
            
            if (TextureLibrary.TimerDisplay != null)
            {
                // 960,137 is the dial centre: 877+83 and 54+83, where 83 is half of the 166-pixel
                // dial.
                gameSystem.SpriteBatchInstance.Draw(TextureLibrary.TimerDisplay, new Vector2(960 + xOffset, 137), needleSource, Color.White, degree * degreesToRadiansMultiplier, needleOrigin, 1, SpriteEffects.None, 1);
            }
            
        }

        /// <summary>
        /// Wraps into [0, 360) by repeated steps: 725 becomes 5 and -30 becomes 330.
        /// </summary>
        private static float NormalizeDegree(float input)
        {
            while (input >= 360)
            {
                input -= 360;
            }
            while (input < 0)
            {
                input += 360;
            }
            return input;
        }

        /// <summary>
        /// Linear blend: the start colour is weighted by (framesToFade-currentFrame)/framesToFade
        /// and the end colour by currentFrame/framesToFade. The cast to byte truncates.
        /// </summary>
        private static Color GetMixedColor(int framesToFade, int currentFrame, Color startColor, Color endColor)
        {
            return new Color((byte)((((double)startColor.R / framesToFade) * (framesToFade - currentFrame)) + (((double)endColor.R / framesToFade) * currentFrame)),
                (byte)((((double)startColor.G / framesToFade) * (framesToFade - currentFrame)) + (((double)endColor.G / framesToFade) * currentFrame)),
                (byte)((((double)startColor.B / framesToFade) * (framesToFade - currentFrame)) + (((double)endColor.B / framesToFade) * currentFrame)),
                (byte)((((double)startColor.A / framesToFade) * (framesToFade - currentFrame)) + (((double)endColor.A / framesToFade) * currentFrame)));
        }

        /// <summary>
        /// x only reaches framesToFade-1, so the end colour itself is never stored. With 180 frames
        /// from green to yellow, entry 90 has red 0+255/180·90 = 127.5, truncated to 127.
        /// </summary>
        private static Color[] BuildFadeColorArraySegment(int framesToFade, Color startColor, Color endColor)
        {
            Color[] tempArray = new Color[framesToFade];
            for (int x = 0; x < framesToFade; x++)
            {
                tempArray[x] = new Color((byte)((((double)startColor.R / framesToFade) * (framesToFade - x)) + (((double)endColor.R / framesToFade) * x)),
                (byte)((((double)startColor.G / framesToFade) * (framesToFade - x)) + (((double)endColor.G / framesToFade) * x)),
                (byte)((((double)startColor.B / framesToFade) * (framesToFade - x)) + (((double)endColor.B / framesToFade) * x)),
                (byte)((((double)startColor.A / framesToFade) * (framesToFade - x)) + (((double)endColor.A / framesToFade) * x)));
            }

            return tempArray;
        }

        /// <summary>
        /// The two 180-entry segments are joined, so index 0 is green, 180 is yellow and 359 is
        /// just short of red.
        /// </summary>
        private static Color[] BuildFadeColorArray()
        {
            byte alpha = 255;
            List<Color> tempList = new List<Color>();
            Color[] arraySegment1 = BuildFadeColorArraySegment(180, new Color(0, 255, 0, (int)alpha), new Color(255, 255, 0, (int)alpha));
            Color[] arraySegment2 = BuildFadeColorArraySegment(180, new Color(255, 255, 0, (int)alpha), new Color(255, 0, 0, (int)alpha));
            for (int x = 0; x < arraySegment1.Length; x++)
            {
                tempList.Add(arraySegment1[x]);
            }
            for (int x = 0; x < arraySegment2.Length; x++)
            {
                tempList.Add(arraySegment2[x]);
            }
            return tempList.ToArray();
        }
    }
}
