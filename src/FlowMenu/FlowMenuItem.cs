/*
 * Models one 3D menu tile that springs toward a target position and rotation and builds a textured
 * quad plus a mirrored shadow quad for drawing. Update runs four steps in a fixed order: it
 * applies any delayed instructions that are due, advances the Verlet state, ramps brightness, and
 * then rebuilds the eight public vertices from the new state. Velocity is never stored; it is the
 * difference between current and previous values, so ApplyVelocity works by shifting the previous
 * position. Callers queue moves with SetDelayedTargets, toggle selection, read the vertex fields
 * after Update, and can poll IsAtRest.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlowMenuAction = FractureHD.FlowMenu.FlowMenu.FlowMenuAction;

namespace FractureHD.FlowMenu
{
    public class FlowMenuItem
    {
        /// <summary>
        /// Brightness bounds for the face colour (0x64 is 100). UpdateBrightness moves between them
        /// by at most 10 per Update.
        /// </summary>
        private const byte brightnessSelected = 0xff;
        private const byte brightnessDeSelected = 0x64;
        private const float impactDampening = 0.3f;
        private const float NearZeroValue = 0.005f;
        private const float rotationVerletDampening = 0.99f;
        private const float rotationGravityDampening = 0.2f;
        private const float positionGravityVerletDampening = 0.9f;
        private const float positionSpringVerletDampening = 0.0f;
        private const float positionSpringStrengthDampening = 0.2f;
        private const float gravity = -0.2f;
        private const float speedLimitRotation = 2f;
        private const float speedLimitPosition = 2f;
        /// <summary>
        /// Rotations are kept in degrees and converted only when PrepareShape takes sine and
        /// cosine.
        /// </summary>
        private static float degreesToRadiansMultiplier = (float)(System.Math.PI / 180);

        private readonly FlowMenuAction itemAction;

        /// <summary>
        /// Rebuilt by PrepareShape on every Update, so they hold last frame's shape until then. The
        /// shadow set is the face reflected below Y = 0.
        /// </summary>
        public VertexPositionColorTexture VertexTopLeft;
        public VertexPositionColorTexture VertexTopRight;
        public VertexPositionColorTexture VertexBottomLeft;
        public VertexPositionColorTexture VertexBottomRight;
        public VertexPositionColorTexture VertexShadowTopLeft;
        public VertexPositionColorTexture VertexShadowTopRight;
        public VertexPositionColorTexture VertexShadowBottomLeft;
        public VertexPositionColorTexture VertexShadowBottomRight;
        /// <summary>
        /// Fixed once by the constructor from the chosen texture cell, and reused by every
        /// PrepareShape call.
        /// </summary>
        private readonly Vector2 TextureTopLeft;
        private readonly Vector2 TextureTopRight;
        private readonly Vector2 TextureBottomLeft;
        private readonly Vector2 TextureBottomRight;
        private bool isSelected;
        private byte brightness = brightnessDeSelected;
        private byte shadowBrightness = (byte)(brightnessDeSelected / 2);
        private Vector3 TopLeft;
        private Vector3 TopRight;
        private Vector3 BottomLeft;
        private Vector3 BottomRight;
        private Vector3 ShadowTopLeft;
        private Vector3 ShadowTopRight;
        private Vector3 ShadowBottomLeft;
        private Vector3 ShadowBottomRight;

        /// <summary>
        /// Pending retargets. Each is counted down once per Update and removed when it fires.
        /// </summary>
        private readonly List<DelayedInstructionSet> delayedInstructions;
        /// <summary>
        /// Verlet state: motion per step is current minus previous, and the temporary fields hold
        /// the old current value while a step overwrites it.
        /// </summary>
        private Vector3 currentPosition;
        private Vector3 previousPosition;
        private Vector3 targetPosition;
        private Vector3 temporaryPosition;
        private float currentRotation;
        private float previousRotation;
        private float targetRotation;
        private float temporaryRotation;
        private float currentHeightOffset;
        private float previousHeightOffset;
        private float temporaryHeightOffset;
        private VertexDeclaration vertexDeclaration;

        public readonly string ledSkinName;

        public FlowMenuAction ItemAction
        {
            get { return itemAction; }
        }

        public string DisplayMessage { get; private set; }


        public FlowMenuItem(FlowMenuAction itemAction, string ledSkinName, int TextureRow, int TextureColumn, Vector3 startPosition, Vector3 targetPosition, float startRotation, float targetRotation)
        {
            this.itemAction = itemAction;
            this.ledSkinName = ledSkinName;

            // TextureRow picks a horizontal half of the texture (U) and TextureColumn a vertical
            // quarter (V), giving a 2 by 4 grid of cells.
            if (TextureRow > 1 || TextureRow < 0) {
                throw new Exception("WRONG!  This only accepts 0 or 1");
            }
            if (TextureColumn < 0 || TextureColumn > 3) {
                throw new Exception("WRONG!  This only accepts 0 thru 3");
            }

            // Each cell is inset by 2.5/1024 (about 0.0024) on every side so sampling stays inside
            // it. For example, row 1 and column 2 give U from 0.5024 to 0.9976 and V from 0.5024
            // to 0.7476.
            const float epsilonFloatAdjust = 2.5f / 1024;
            float texturePositionX1 = 0, texturePositionX2 = 0;
            float texturePositionY1 = 0, texturePositionY2 = 0;

            switch (TextureRow) {
                case (0):
                    texturePositionX1 = epsilonFloatAdjust;
                    texturePositionX2 = 0.5f - epsilonFloatAdjust;
                    break;
                case (1):
                    texturePositionX1 = 0.5f + epsilonFloatAdjust;
                    texturePositionX2 = 1f - epsilonFloatAdjust;
                    break;
            }

            switch (TextureColumn) {
                case (0):
                    texturePositionY1 = epsilonFloatAdjust;
                    texturePositionY2 = 0.25f - epsilonFloatAdjust;
                    break;
                case (1):
                    texturePositionY1 = 0.25f + epsilonFloatAdjust;
                    texturePositionY2 = 0.50f - epsilonFloatAdjust;
                    break;
                case (2):
                    texturePositionY1 = 0.50f + epsilonFloatAdjust;
                    texturePositionY2 = 0.75f - epsilonFloatAdjust;
                    break;
                case (3):
                    texturePositionY1 = 0.75f + epsilonFloatAdjust;
                    texturePositionY2 = 1 - epsilonFloatAdjust;
                    break;
            }
            TextureTopLeft = new Vector2(texturePositionX1, texturePositionY1);
            TextureTopRight = new Vector2(texturePositionX2, texturePositionY1);
            TextureBottomLeft = new Vector2(texturePositionX1, texturePositionY2);
            TextureBottomRight = new Vector2(texturePositionX2, texturePositionY2);
            currentPosition = startPosition;
            previousPosition = startPosition;
            this.targetPosition = targetPosition;
            // Only X and Z are pulled by the spring. Y is moved by gravity and the floor clamp, so
            // the target always sits on the floor.
            this.targetPosition.Y = 0;
            currentRotation = startRotation;
            previousRotation = startRotation;
            this.targetRotation = targetRotation;
            delayedInstructions = new List<DelayedInstructionSet>();
        }

        /// <summary>
        /// Order matters: delayed instructions come first so their new targets are used in this
        /// step, and the shape comes last so the vertices match the new position and brightness.
        /// </summary>
        public void Update()
        {
            ProcessDelayedInstructions();
            Verlet();
            UpdateBrightness();
            PrepareShape();
        }

        private void PrepareShape()
        {
            // The right edge sits 2 units out along the rotation angle and the left edge 1 unit
            // the opposite way, making the quad 3 wide and 2 tall. At rotation 0, TopRight is
            // position + (2, 2, 0) and TopLeft is position + (-1, 2, 0).
            float topRightX = (float)(Math.Cos((double)degreesToRadiansMultiplier * currentRotation)) * 2;
            float topRightZ = (float)(Math.Sin((double)degreesToRadiansMultiplier * currentRotation)) * 2;
            float topLeftX = (float)(Math.Cos(degreesToRadiansMultiplier * (currentRotation + 180d)));
            float topLeftZ = (float)(Math.Sin(degreesToRadiansMultiplier * (currentRotation + 180d)));
            TopLeft = currentPosition + new Vector3(topLeftX, 2, topLeftZ);
            TopRight = currentPosition + new Vector3(topRightX, 2, topRightZ);
            BottomLeft = currentPosition + new Vector3(topLeftX, 0, topLeftZ);
            BottomRight = currentPosition + new Vector3(topRightX, 0, topRightZ);
            ShadowTopLeft = TopLeft;
            ShadowTopRight = TopRight;
            ShadowBottomLeft = BottomLeft;
            ShadowBottomRight = BottomRight;
            // Negating Y reflects the face in the floor plane Y = 0, which turns it into the
            // shadow quad.
            ShadowTopLeft.Y = 0 - ShadowTopLeft.Y;
            ShadowTopRight.Y = 0 - ShadowTopRight.Y;
            ShadowBottomLeft.Y = 0 - ShadowBottomLeft.Y;
            ShadowBottomRight.Y = 0 - ShadowBottomRight.Y;

            Color topBrightness = new Color(brightness, brightness, brightness, (byte)0xff);
            Color shadowBrightness = new Color(this.shadowBrightness, this.shadowBrightness, this.shadowBrightness, (byte)0xff);
            VertexTopLeft = new VertexPositionColorTexture(TopLeft, topBrightness, TextureTopLeft);
            VertexTopRight = new VertexPositionColorTexture(TopRight, topBrightness, TextureTopRight);
            VertexBottomLeft = new VertexPositionColorTexture(BottomLeft, topBrightness, TextureBottomLeft);
            VertexBottomRight = new VertexPositionColorTexture(BottomRight, topBrightness, TextureBottomRight);
            // The mirrored top corners, which lie farthest below the floor, are black. The bottom
            // corners use shadowBrightness, so the reflection fades with distance from the floor.
            VertexShadowTopLeft = new VertexPositionColorTexture(ShadowTopLeft, Color.Black, TextureTopLeft);
            VertexShadowTopRight = new VertexPositionColorTexture(ShadowTopRight, Color.Black, TextureTopRight);
            VertexShadowBottomLeft = new VertexPositionColorTexture(ShadowBottomLeft, shadowBrightness, TextureBottomLeft);
            VertexShadowBottomRight = new VertexPositionColorTexture(ShadowBottomRight, shadowBrightness, TextureBottomRight);
        }

        /// <summary>
        /// Checks only position: the last step must have moved it less than 0.005 and it must be
        /// within 0.005 of the target. Rotation and height offset are not checked.
        /// </summary>
        public bool IsAtRest()
        {
            if (Vector3.Distance(currentPosition, previousPosition) > NearZeroValue) {
                return false;
            }
            if (Vector3.Distance(targetPosition, currentPosition) > NearZeroValue) {
                return false;
            }
            return true;
        }

        private void Verlet()
        {
            #region Height
            // The height offset keeps 99% of its last step and is then pushed 0.1 toward zero. For
            // example, with current 0.5 and previous 0.3 it becomes 0.5 + 0.99 × 0.2 = 0.698, then
            // 0.598.
            temporaryHeightOffset = currentHeightOffset;
            currentHeightOffset = currentHeightOffset + (rotationVerletDampening * (currentHeightOffset - previousHeightOffset));
            if (currentHeightOffset > 0) {
                currentHeightOffset += -0.1f;
            }
            else if (currentHeightOffset < 0) {
                currentHeightOffset -= -0.1f;
            }
            previousHeightOffset = temporaryHeightOffset;
            #endregion
            #region Rotation
            temporaryRotation = currentRotation;
            // With zero carried velocity this closes 20% of the remaining gap each frame, so it
            // settles on the target; SpeedLimit caps the step at 2 degrees per frame.
            currentRotation = currentRotation + (positionSpringVerletDampening * (currentRotation - previousRotation)) + ((targetRotation - currentRotation) * rotationGravityDampening);
            previousRotation = temporaryRotation;
            #endregion
            #region Position
            // X and Z carry no momentum (factor 0) and close 20% of the gap to the target each
            // step: from 0 toward 10 they go 2, then 3.6. Y keeps 90% of its motion, and gravity
            // applies only while Y is above the floor.
            temporaryPosition = currentPosition;
            currentPosition.X = currentPosition.X + (positionSpringVerletDampening * (currentPosition.X - previousPosition.X)) + (((targetPosition.X - currentPosition.X) * positionSpringStrengthDampening));
            currentPosition.Y = currentPosition.Y + (positionGravityVerletDampening * (currentPosition.Y - previousPosition.Y));
            // Runs after X and Y are stepped but before the gravity check, so a nearly still Y
            // close to the floor is snapped to 0 and gets no gravity pull.
            ConstrainNearZeroValues();
            if (currentPosition.Y > 0) { currentPosition.Y += gravity; }
            currentPosition.Z = currentPosition.Z + (positionSpringVerletDampening * (currentPosition.Z - previousPosition.Z)) + (((targetPosition.Z - currentPosition.Z) * positionSpringStrengthDampening));
            // Clamps rotation only; position speed is not limited.
            SpeedLimit();
            // A landing speed is handed to the height offset before Y is clamped to the floor.
            // Added to previousHeightOffset, it shows up as a velocity in the next height step.
            if (currentPosition.Y < 0) {
                previousHeightOffset += Math.Abs(currentPosition.Y - previousPosition.Y);
                currentPosition.Y = 0;
                previousPosition.Y = 0;
            }
            previousPosition = temporaryPosition;
            #endregion
        }

        private void ConstrainNearZeroValues()
        {
            // Snaps Y to 0 when both its speed and its height are under 0.005. Snaps the whole
            // position to the target when both speed and distance are under 0.005, which lets
            // IsAtRest report true.
            if (Math.Abs(currentPosition.Y - previousPosition.Y) < NearZeroValue && Math.Abs(currentPosition.Y) < NearZeroValue) {
                currentPosition.Y = 0;
            }
            if (Vector3.Distance(currentPosition, previousPosition) < NearZeroValue && Vector3.Distance(currentPosition, targetPosition) < NearZeroValue) {
                currentPosition = targetPosition;
            }
        }

        private void UpdateBrightness()
        {
            // The loop steps one unit at a time and checks the bound each time, so the byte stops
            // exactly at the bound. Going from 100 to 255 takes 16 updates (15 full steps of 10,
            // then 5).
            if (isSelected && brightness < brightnessSelected) {
                for (int i = 0; i < 10; i++) {
                    if (brightness < brightnessSelected) {
                        brightness++;
                    }
                }
            }
            else if (!isSelected && brightness > brightnessDeSelected) {
                for (int i = 0; i < 10; i++) {
                    if (brightness > brightnessDeSelected) {
                        brightness--;
                    }
                }
            }
            // The shadow is a third of the face brightness, 33 to 85 here. The field starts at 50,
            // which is replaced on the first Update.
            shadowBrightness = (byte)(brightness / 3);
        }

        /// <summary>
        /// Limits the rotation change to 2 degrees from the previous value. For example, previous
        /// 10 and current 15 become 12.
        /// </summary>
        private void SpeedLimit()
        {
            if (Math.Abs(previousRotation - currentRotation) > speedLimitRotation) {
                if (currentRotation < previousRotation) {
                    currentRotation = previousRotation - speedLimitRotation;
                }
                else {
                    currentRotation = previousRotation + speedLimitRotation;
                }
            }
        }

        /// <summary>
        /// Subtracting from the previous position widens current minus previous by the velocity.
        /// With the current constants only Y carries that into motion (90% per step); X and Z drop
        /// it after one step but still show it in IsAtRest's distance check.
        /// </summary>
        public void ApplyVelocity(Vector3 velocity)
        {
            previousPosition.X -= velocity.X;
            previousPosition.Y -= velocity.Y;
            previousPosition.Z -= velocity.Z;
        }

        /// <summary>
        /// The instruction fires on the Update where its count reaches 0. Because the count is
        /// decremented before the check, delays of 0 and 1 both fire on the next Update.
        /// </summary>
        public void SetDelayedTargets(int framesToDelay, float rotation, Vector3 position, Vector3 velocityToApply)
        {
            DelayedInstructionSet item = new DelayedInstructionSet(framesToDelay, rotation, position, velocityToApply);
            delayedInstructions.Add(item);
        }

        public void SetAsSelected()
        {
            isSelected = true;
        }

        public void SetAsDeSelected()
        {
            isSelected = false;
        }

        private void ProcessDelayedInstructions()
        {
            // Walks backwards so RemoveAt does not skip entries. If several fire in one Update
            // their velocities all add, and the lowest-indexed one is applied last, so its
            // rotation and position targets win.
            for (int i = delayedInstructions.Count - 1; i >= 0; i--) {
                delayedInstructions[i].FramesToDelay--;
                if (delayedInstructions[i].FramesToDelay <= 0) {
                    targetRotation = delayedInstructions[i].Rotation;
                    targetPosition = delayedInstructions[i].Position;
                    ApplyVelocity(delayedInstructions[i].VelocityToApply);
                    delayedInstructions.RemoveAt(i);
                }
            }
        }

    }
}
