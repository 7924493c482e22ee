#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
#endregion

namespace FractureHD.Avatars
{
    /// <summary>
    /// Manages blending and timing for a single avatar animation.
    /// </summary>
    public class AvatarBlendedAnimation
    {
        /// <summary>
        /// Gets the avatar description being animated.
        /// </summary>
        public AvatarDescription AvatarDescription { get; private set; }

        /// <summary>
        /// Gets the current animation state.
        /// </summary>
        private AvatarAnimation currentAnimation;

        /// <summary>
        /// Gets the target animation state.
        /// </summary>
        private AvatarAnimation targetAnimation;

        /// <summary>
        /// Every idle animation is updated as looping, so the current pose keeps playing while a
        /// blend to the next idle is in progress.
        /// </summary>
        private const bool loop = true;

        /// <summary>
        /// Gets the current bone transforms.
        /// </summary>
        private readonly Matrix[] avatarBones = new Matrix[AvatarRenderer.BoneCount];

        /// <summary>
        /// Gets the current bone transforms.
        /// </summary>
        private readonly ReadOnlyCollection<Matrix> boneTransforms;

        /// <summary>
        /// Gets the current bone transforms.
        /// </summary>
        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>
        /// Gets the current expression.
        /// </summary>
        public AvatarExpression Expression
        {
            get { return currentAnimation.Expression; }
        }

        /// <summary>
        /// The total time that we should take to blend between animations when changing animations.
        /// </summary>
        private static readonly TimeSpan blendTotalTime = new TimeSpan(TimeSpan.TicksPerSecond / 4);
        
        /// <summary>
        /// The amount of time that the current blending operation has progressed.
        /// </summary>
        private TimeSpan blendCurrentTime = TimeSpan.Zero; 

        /// <summary>
        /// A null description is allowed; idle selection then falls back to the female idle set.
        /// </summary>
        public AvatarBlendedAnimation(AvatarDescription avatarDescription)
        {
            AvatarDescription = avatarDescription;

            // Set the avatar to a default idle animation.
            currentAnimation = new AvatarAnimation(GetRandomIdlePreset());

            // Bone transforms are exposed as read-only.
            boneTransforms = new ReadOnlyCollection<Matrix>(avatarBones);
        }

        /// <summary>
        /// Returns a random idle animation preset.
        /// </summary>
        private AvatarAnimationPreset GetRandomIdlePreset()
        {
            // There are different randomized idles for the different body types.
            AvatarBodyType bodyType;
            //the description may be missing so we must default to a value
            if (AvatarDescription != null && AvatarDescription.BodyType == AvatarBodyType.Male)
                bodyType = AvatarBodyType.Male;
            else
                bodyType = AvatarBodyType.Female;

            // Pick a random animation.
            int animationIndex = random.Next(0, 12);

            // Return animation.
            switch (animationIndex)
            {
                // Cases 0 to 7 are shared by both body types; only cases 8 to 11 depend on the
                // body type.
                case 0:
                    return AvatarAnimationPreset.Stand0;
                case 1:
                    return AvatarAnimationPreset.Stand1;
                case 2:
                    return AvatarAnimationPreset.Stand2;
                case 3:
                    return AvatarAnimationPreset.Stand3;
                case 4:
                    return AvatarAnimationPreset.Stand4;
                case 5:
                    return AvatarAnimationPreset.Stand5;
                case 6:
                    return AvatarAnimationPreset.Stand6;
                case 7:
                    return AvatarAnimationPreset.Stand7;
                case 8:
                    return bodyType == AvatarBodyType.Male ? AvatarAnimationPreset.MaleIdleCheckHand : AvatarAnimationPreset.FemaleIdleCheckNails;
                case 9:
                    return bodyType == AvatarBodyType.Male ? AvatarAnimationPreset.MaleIdleLookAround : AvatarAnimationPreset.FemaleIdleLookAround;
                case 10:
                    return bodyType == AvatarBodyType.Male ? AvatarAnimationPreset.MaleIdleShiftWeight : AvatarAnimationPreset.FemaleIdleShiftWeight;
                case 11:
                    return bodyType == AvatarBodyType.Male ? AvatarAnimationPreset.MaleIdleStretch : AvatarAnimationPreset.FemaleIdleFixShoe;
                // Default
                default:
                    // Unreachable while random.Next(0, 12) only returns 0 to 11; it keeps the
                    // switch total if that range changes.
                    return AvatarAnimationPreset.Stand0;
            }
        }

        /// <summary>
        /// Plays an animation preset on the avatar.
        /// </summary>
        public void Play(AvatarAnimationPreset avatarAnimationPreset)
        {
            // Restarting the blend clock means a Play call during a blend starts a new
            // quarter-second blend from the current animation, dropping the old target.
            targetAnimation = new AvatarAnimation(avatarAnimationPreset);
            blendCurrentTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Randomly triggers a change to the next animation state after the current animation is done.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime)
        {
            // Update the current animation time.
            currentAnimation.Update(elapsedAnimationTime, loop);

            // If at the end of the current animation spot and there
            // isn't already a targetAnimation set, then load a new random
            // idle animation to blend to.
            if (targetAnimation == null &&
                (currentAnimation.Length - currentAnimation.CurrentPosition)
                <= blendTotalTime)
            {
                // The next idle is picked when the time left in the current animation is at most
                // the quarter-second blend time, so the blend finishes about when the current clip
                // ends.
                targetAnimation = new AvatarAnimation(GetRandomIdlePreset());
            }

            // If there is no target animation, then there is nothing to do.
            if (targetAnimation == null)
            {
                // With no blend in progress the bones are a straight copy of the current
                // animation.
                currentAnimation.BoneTransforms.CopyTo(avatarBones, 0);
                return;
            }

            // Update the target animation.
            targetAnimation.Update(elapsedAnimationTime, loop);

            // Get the transform matrices.
            ReadOnlyCollection<Matrix> startTransforms = currentAnimation.BoneTransforms;
            // Both transform collections are read before the swap below, so the frame that
            // finishes a blend still interpolates from the old pose.
            ReadOnlyCollection<Matrix> endTransforms = targetAnimation.BoneTransforms;

            // Update the blend time.
            blendCurrentTime += elapsedAnimationTime;

            // Example: 0.1 s elapsed of the 0.25 s blend gives a blendAmount of 0.4.
            float blendAmount = (float)(blendCurrentTime.TotalSeconds / blendTotalTime.TotalSeconds);

            // If the blend is finished...
            if (blendAmount >= 1)
            {
                // The target becomes the current animation and blendAmount is clamped to 1, so
                // this frame draws the end pose exactly.
                currentAnimation = targetAnimation;
                targetAnimation = null;
                blendAmount = 1f;
                blendCurrentTime = TimeSpan.Zero;
            }

            // Compute the start and end Quaternions to use.
            Quaternion startQuaternion, endQuaternion, quaternion;
            Vector3 startTranslation, endTranslation, translation;
            // Rotation and translation are blended separately, rotation by slerp and translation
            // by linear interpolation, and each bone is rebuilt as rotation times translation; any
            // bone scale is not carried over.
            for (int i = 0; i < avatarBones.Length; ++i)
            {
                startQuaternion = Quaternion.CreateFromRotationMatrix(
                    startTransforms[i]);
                endQuaternion = Quaternion.CreateFromRotationMatrix(
                    endTransforms[i]);

                // Use the spherical linear interpolation to blend the Quaternions.
                Quaternion.Slerp(
                    ref startQuaternion, ref endQuaternion, blendAmount,
                    out quaternion);

                // Put the transform back together from the components.
                startTranslation = startTransforms[i].Translation;
                endTranslation = endTransforms[i].Translation;

                // Interpolate between the translations.
                Vector3.Lerp(
                    ref startTranslation, ref endTranslation, blendAmount,
                    out translation);

                avatarBones[i] = Matrix.CreateFromQuaternion(quaternion) *
                                    Matrix.CreateTranslation(translation);
            }
        }

        /// <summary>
        /// Plays an animation on the avatar.
        /// </summary>
        public void Play(AvatarAnimation nextAnimation)
        {
            // This is a reference comparison, so passing the animation already playing does not
            // restart or blend it.
            if (currentAnimation == nextAnimation)
                return;

            targetAnimation = nextAnimation;
            // The passed animation object is rewound and kept by this class, so a caller sharing
            // it sees its position change.
            targetAnimation.CurrentPosition = TimeSpan.Zero;
            blendCurrentTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Random number generator for selecting random animations.
        /// </summary>
        private static readonly Random random = new Random();
    }
}
