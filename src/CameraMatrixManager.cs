/*
 * Builds the screen transform for sprite drawing: a tilt about the screen centre, driven by a
 * damped spring, followed by a uniform scale from the logical screen size to the back buffer.
 * Callers nudge the angle, then call Update once per frame. Update advances the spring with a
 * Verlet step, clamps the angle to ±20 degrees and rebuilds the cached matrix that
 * ScaledAndRotatedMatrix returns.
 */
using Microsoft.Xna.Framework;

namespace FractureHD
{
    public class CameraMatrixManager
    {
        private float currentRotation;
        private float previousRotation;
        private float rotationSpring;
        private float temporaryRotation;
        private const float degreesToRadiansMultiplier = (float)System.Math.PI / 180;
        private const float rotationDampening = 0.8f;
        private const float rotationSpringDampening = 0.2f;
        private const float maximumAbsoluteRotation = 20f;
        private readonly Matrix negativeTranslationMatrix;
        private readonly Matrix positiveTranslationMatrix;
        private readonly Matrix scalingMatrix;
        //result
        private Matrix scaledAndRotatedMatrix;

        private Vector3 currentPosition = new Vector3(0, 0, 0);
        private Vector3 previousPosition = new Vector3(0, 0, 0);
        private const float positionDampening = 0.8f;
        private const float positionSpring = 0.2f;
        private const float positionSpeedlimit = 1f;

        private readonly System.Random random = new System.Random();

        /// <summary>
        /// The translations use half the logical screen size, so the rotation pivots on its centre.
        /// The scale uses only the width ratio, so it is uniform: a 1920-wide screen on a 1280-wide
        /// back buffer scales by about 0.667. Update runs here so the cached matrix is valid before
        /// the first frame.
        /// </summary>
        public CameraMatrixManager(int screenWidth, int screenHeight, int PreferredBackBufferWidth, int PreferredBackBufferHeight)
        {
            negativeTranslationMatrix = Matrix.CreateTranslation(-(float)screenWidth / 2, -(float)screenHeight / 2, 0);
            positiveTranslationMatrix = Matrix.CreateTranslation((float)screenWidth / 2, (float)screenHeight / 2, 0);
            scalingMatrix = Matrix.CreateScale((float)PreferredBackBufferWidth / screenWidth);
            Update();
        }


        /// <summary>
        /// In XNA's row-vector order the leftmost factor applies first: move the centre to the
        /// origin, rotate, move it back, then scale.
        /// </summary>
        public void Update()
        {
            Verlet();
            SpeedLimit();

            scaledAndRotatedMatrix = negativeTranslationMatrix
                * Matrix.CreateRotationZ(currentRotation * degreesToRadiansMultiplier)
                * positiveTranslationMatrix
                * scalingMatrix;

        }

        /// <summary>
        /// Adds between 0 and 20 degrees, always in the positive direction, and is not clamped
        /// until the next Update.
        /// </summary>
        public void NudgeRotation()
        {
            currentRotation += (float)random.NextDouble() * maximumAbsoluteRotation;
        }

        public void NudgeRotation(float nudge)
        {
            currentRotation += nudge;
            SpeedLimit();
        }

        /// <summary>
        /// Position Verlet: the step from the previous angle to the current one acts as velocity
        /// and keeps 80% of its size, plus a pull toward zero of 20% of the angle. From rest, a
        /// nudge to 10 gives 16, then 17.6, then 15.36, so the tilt overshoots and swings back.
        /// </summary>
        private void Verlet()
        {
            temporaryRotation = currentRotation;
            rotationSpring = -currentRotation * rotationSpringDampening;
            currentRotation += rotationDampening * (currentRotation - previousRotation) + rotationSpring;
            previousRotation = temporaryRotation;
        }

        /// <summary>
        /// Clamps the angle itself, not its rate of change. previousRotation is left as it is, so
        /// the motion remembered for the next Verlet step is not reset.
        /// </summary>
        private void SpeedLimit()
        {
            if (currentRotation > maximumAbsoluteRotation)
            {
                currentRotation = maximumAbsoluteRotation;
            }
            else if (currentRotation < -maximumAbsoluteRotation)
            {
                currentRotation = -maximumAbsoluteRotation;
            }

        }

        public Matrix ScaledAndRotatedMatrix
        {
            get { return scaledAndRotatedMatrix; }
        }

        public Matrix ScaledMatrix
        {
            get { return scalingMatrix; }
        }

        public Matrix RotationMatrix
        {
            get { return Matrix.CreateRotationZ(currentRotation * degreesToRadiansMultiplier); }
        }
    }
}
