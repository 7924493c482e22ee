/*
 * Renders one avatar into an off-screen 400×600 target that other code later draws as a sprite. A
 * constructor builds fixed world, view and projection matrices, then creates an
 * AvatarBlendedAnimation and an AvatarRenderer for one AvatarDescription. Replacing the
 * description disposes the old renderer and builds a new pair. Each frame, Update pushes the
 * matrices into the renderer and advances the animation. DrawRenderTargets then paints a shadow
 * and the posed avatar into the target, so it must run before that target is drawn elsewhere.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Common;

namespace FractureHD.Avatars
{
    public class AvatarPhotoFrame : AvatarRenderTargetBase
    {
        AvatarRenderer avatarRenderer;
        AvatarBlendedAnimation avatar;
        readonly Matrix world, view, projection;

        /// <summary>
        /// Animation pools per body type and mood, filled once by the static constructor; both
        /// positive pools hold the same three presets, while the negative ones use body-specific
        /// presets.
        /// </summary>
        static readonly List<AvatarAnimationPreset> femalePositive, femaleNegative, malePositive, maleNegative;

        /// <summary>
        /// One generator shared by every instance, so all emotion picks come from a single
        /// sequence.
        /// </summary>
        static readonly Random random;

        static AvatarPhotoFrame()
        {
            random = new Random();

            femalePositive = new List<AvatarAnimationPreset>();
            femalePositive.Add(AvatarAnimationPreset.Celebrate);
            femalePositive.Add(AvatarAnimationPreset.Clap);
            femalePositive.Add(AvatarAnimationPreset.Wave);

            femaleNegative = new List<AvatarAnimationPreset>();
            femaleNegative.Add(AvatarAnimationPreset.FemaleAngry);
            femaleNegative.Add(AvatarAnimationPreset.FemaleConfused);
            femaleNegative.Add(AvatarAnimationPreset.FemaleCry);
            femaleNegative.Add(AvatarAnimationPreset.FemaleShocked);

            malePositive = new List<AvatarAnimationPreset>();
            malePositive.Add(AvatarAnimationPreset.Celebrate);
            malePositive.Add(AvatarAnimationPreset.Clap);
            malePositive.Add(AvatarAnimationPreset.Wave);

            maleNegative = new List<AvatarAnimationPreset>();
            maleNegative.Add(AvatarAnimationPreset.MaleAngry);
            maleNegative.Add(AvatarAnimationPreset.MaleConfused);
            maleNegative.Add(AvatarAnimationPreset.MaleCry);
            maleNegative.Add(AvatarAnimationPreset.MaleSurprised);
        }

        /// <summary>
        /// Initializer, used so I don't have to backtrace naming.
        /// </summary>
        AvatarPhotoFrame(GraphicsDevice device)
            : base(device, 400, 600)
        {
            // Rotates the avatar 180 degrees about the vertical axis; the camera below sits on the
            // +Z side looking back toward the origin.
            world = Matrix.CreateRotationY(MathHelper.Pi);
            // The aspect ratio comes from the base's width and height; with the 400 by 600 passed
            // above it is about 0.67, so the avatar is not stretched.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, (float)width / height, 0.01f, 50); ;
            // The camera stands 3 units out on +Z at height 0 and looks slightly upward toward (0,
            // 1, 0).
            view = Matrix.CreateLookAt(new Vector3(0, 0, 3), new Vector3(0, 1, 0), Vector3.Up);
        }
        /// <summary>
        /// The renderer is built from the animation's own description, so both work from the same
        /// description.
        /// </summary>
        public AvatarPhotoFrame(GraphicsDevice device, AvatarDescription avatarDescription)
            : this(device)
        {
            this.avatar = new AvatarBlendedAnimation(avatarDescription);
            this.avatarRenderer = new AvatarRenderer(avatar.AvatarDescription);
        }
        public AvatarPhotoFrame(GraphicsDevice device, PlayerIndex playerIndex)
            : this(device)
        {
            // Falls back to a random avatar when the registry returns no description for this
            // player.
            AvatarDescription desc = CommonRegistry.RequestAvatarDescription(playerIndex);
            if (desc != null)
            {
                this.avatar = new AvatarBlendedAnimation(desc);
                this.avatarRenderer = new AvatarRenderer(avatar.AvatarDescription);
            }
            else
            {
                this.avatar = new AvatarBlendedAnimation(AvatarDescription.CreateRandom());
                this.avatarRenderer = new AvatarRenderer(avatar.AvatarDescription);
            }
        }

        public void NewRandomAvatar()
        {
            // The old renderer is disposed before it is replaced, so its resources are released
            // rather than dropped.
            if (this.avatarRenderer != null)
                this.avatarRenderer.Dispose();
            this.avatar = new AvatarBlendedAnimation(AvatarDescription.CreateRandom());
            this.avatarRenderer = new AvatarRenderer(avatar.AvatarDescription);
        }

        public AvatarDescription AvatarDescription
        {
            get
            {
                return avatar.AvatarDescription;
            }
            set
            {
                // A null value is ignored and the current avatar is kept; any other value disposes
                // the old renderer and rebuilds both animation and renderer.
                if (value != null)
                {
                    if (avatarRenderer != null)
                        avatarRenderer.Dispose();
                    avatar = new AvatarBlendedAnimation(value);
                    avatarRenderer = new AvatarRenderer(avatar.AvatarDescription);
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // The renderer gets its matrices only here, so Update must run before the first draw.
            if (avatarRenderer != null)
            {
                avatarRenderer.World = world;
                avatarRenderer.View = view;
                avatarRenderer.Projection = projection;

                avatar.Update(gameTime.ElapsedGameTime);
            }
        }
        public void Play(AvatarAnimationPreset avatarAnimationPreset)
        {
            avatar.Play(avatarAnimationPreset);
        }
        public void PlayEmotionPositive()
        {
            if (avatar == null)
            {
                return;
            }
            // Body types other than female and male play nothing. random.Next(0, Count) returns 0
            // to Count−1, so with three presets any index 0, 1 or 2 can come up.
            if (avatar.AvatarDescription.BodyType == AvatarBodyType.Female)
            {
                this.Play(femalePositive[random.Next(0, femalePositive.Count)]);
            }
            else if (avatar.AvatarDescription.BodyType == AvatarBodyType.Male)
            {
                this.Play(malePositive[random.Next(0, malePositive.Count)]);
            }
        }
        public void PlayEmotionNegative()
        {
            if (avatar == null)
            {
                return;
            }
            if (avatar.AvatarDescription.BodyType == AvatarBodyType.Female)
            {
                this.Play(femaleNegative[random.Next(0, femaleNegative.Count)]);
            }
            else if (avatar.AvatarDescription.BodyType == AvatarBodyType.Male)
            {
                this.Play(maleNegative[random.Next(0, maleNegative.Count)]);
            }
        }

        public void DrawRenderTargets()
        {
            device.SetRenderTarget(RenderTarget);
            // Clearing to transparent, with depth reset to 1, keeps the area around the avatar
            // see-through when the target is laid over a panel.
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Transparent, 1, 0);

            // The shadow is stretched across the whole target behind the avatar and is skipped
            // while its texture is not loaded.
            if (TextureLibrary.avatarShadow != null)
            {
                CommonRegistry.SpriteBatch.Begin();
                CommonRegistry.SpriteBatch.Draw(TextureLibrary.avatarShadow, new Rectangle(0, 0, 400, 600), Color.White);
                CommonRegistry.SpriteBatch.End();
            }

            if (avatarRenderer != null)
            {
                avatarRenderer.Draw(avatar.BoneTransforms, avatar.Expression);
            }

            // Restores the back buffer so that later drawing goes to the screen again.
            device.SetRenderTarget(null);
        }
    }
}
