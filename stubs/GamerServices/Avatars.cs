// Stand-in for the Xbox avatar service and renderer (AvatarDescription, AvatarRenderer,
// AvatarAnimation): there is no avatar service or renderer here. A description carries only its
// body type, an animation moves a simple pose through its length, and the renderer draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarBodyType
    {
        Female,
        Male
    }

    public enum AvatarAnimationPreset
    {
        Stand0, Stand1, Stand2, Stand3, Stand4, Stand5, Stand6, Stand7,
        Celebrate, Clap, Wave,
        FemaleAngry, FemaleConfused, FemaleCry, FemaleShocked,
        FemaleIdleCheckNails, FemaleIdleLookAround, FemaleIdleShiftWeight, FemaleIdleFixShoe,
        MaleAngry, MaleConfused, MaleCry, MaleSurprised,
        MaleIdleCheckHand, MaleIdleLookAround, MaleIdleShiftWeight, MaleIdleStretch
    }

    public struct AvatarExpression
    {
    }

    public class AvatarDescription
    {
        private static readonly Random random = new Random();

        private AvatarDescription(AvatarBodyType bodyType)
        {
            BodyType = bodyType;
        }

        public AvatarBodyType BodyType { get; private set; }

        public static AvatarDescription CreateRandom()
        {
            lock (random)
                return new AvatarDescription(random.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male);
        }

        /// <summary>
        /// Unlike XNA, which loads the given gamer's avatar, this stub ignores the gamer and
        /// completes at once with a new random body type.
        /// </summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(CreateRandom(), callback, state);
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return (AvatarDescription)((CompletedAsyncResult)result).Value;
        }
    }

    public class AvatarAnimation
    {
        private readonly AvatarAnimationPreset preset;
        private readonly Matrix[] bones = new Matrix[AvatarRenderer.BoneCount];
        private TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            preset = animationPreset;
            // The length comes from the preset's number rather than from clip data as in XNA: 2
            // plus the value modulo 4 seconds. Celebrate (8) runs 2 seconds and Clap (9) runs 3.
            Length = TimeSpan.FromSeconds(2 + (int)animationPreset % 4);
            BoneTransforms = new ReadOnlyCollection<Matrix>(bones);
            Pose();
        }

        public TimeSpan Length { get; private set; }
        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }
        public AvatarExpression Expression { get { return new AvatarExpression(); } }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                Pose();
            }
        }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = currentPosition + elapsedAnimationTime;
            if (position > Length)
                position = loop ? TimeSpan.FromTicks(position.Ticks % Length.Ticks) : Length;
            CurrentPosition = position;
        }

        /// <summary> Each bone sways about its own axis, by preset and by the time in the clip. </summary>
        private void Pose()
        {
            float phase = (float)(currentPosition.TotalSeconds / Length.TotalSeconds) * MathHelper.TwoPi;
            for (int i = 0; i < bones.Length; i++)
                bones[i] = Matrix.CreateRotationY(0.1f * (float)Math.Sin(phase + i + (int)preset)) * Matrix.CreateTranslation(0, i * 0.02f, 0);
        }
    }

    public class AvatarRenderer : IDisposable
    {
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }

        public void Dispose()
        {
        }
    }
}
