/*
 * Builds and draws a curved wall of 32 × 23 LED lights. The constructor places each light, hands
 * the same LEDs grid to a pattern manager and a message overlay, and aims the view matrix from the
 * origin toward −Z, where the wall's centre lies. Each Update lets the overlay and then the
 * patterns change the lights, has every light write its six vertices into a shared array, and
 * uploads that array to a dynamic vertex buffer. RenderShape draws that buffer as triangles, so
 * Update must run at least once before anything appears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Common;

namespace FractureHD.LED
{
    public class LEDDisplay
    {
        # region Fields
        const int width = 32, height = 23;
        DynamicVertexBuffer _dynamicVertexBuffer;
        Matrix _viewMatrix;

        /// <summary>
        /// This array is static, so every LEDDisplay writes into the same vertex array.
        /// </summary>
        static VertexPositionColorTexture[] shapeVertices;
        short[] vertexIndices;
        LEDLight[,] LEDs;

        readonly LEDPatternManager _patternManager;
        readonly LEDMessageOverlay _messageOverlay;
        
        readonly GraphicsDevice _graphicsDevice;
        #endregion Fields

        #region Properties

        public Matrix ViewMatrix
        {
            get { return _viewMatrix; }
        }

        #endregion Properties


        #region Constructors

        public LEDDisplay(GraphicsDevice graphicsDevice)
        {
            this._graphicsDevice = graphicsDevice;
            ConstructLEDs();
            _patternManager = new LEDPatternManager(LEDs);
            _messageOverlay = new LEDMessageOverlay(LEDs);
            SetupCameraMatrix();
        }

        #endregion Constructors


        #region Helpers
        static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// Use this to set the Message of the Day.
        /// </summary>
        public void SetMessage(string message)
        {
            this._messageOverlay.SetMessage(message);
        }

        void ConstructLEDs()
        {
            double lightDistanceInDegrees = 2.8125; //How much each light moves over.
            double horizontalStartOffset = -45;
            double verticalStartOffset = 33;
            float radius = 40;

            // 32 × 23 lights × 6 vertices (two triangles each) = 4416. The indices run 0 to 4415,
            // and only their count is used when drawing.
            vertexIndices = new short[4416];
            for (int i = 0; i < vertexIndices.Length; i++)
            {
                vertexIndices[i] = (short)i;
            }
            shapeVertices = new VertexPositionColorTexture[4416];

            LEDs = new LEDLight[width, height];

            for (int i = 0; i < width; i++)
                for (int j = 0; j < height; j++)
                {
                    // Each light spans 2.8125 degrees both ways. Columns run from −45 to +45
                    // degrees around a circle of radius 40 in the XZ plane, with Z negated so they
                    // sit in front of the camera. Rows run down from 33 degrees, with heights of
                    // 40·sin(angle). For i = 0, the left edge is at X ≈ −28.3, Z ≈ −28.3.
                    float topY = (float)Math.Sin(DegreesToRadians(verticalStartOffset - lightDistanceInDegrees * (j))) * radius;
                    float bottomY = (float)Math.Sin(DegreesToRadians(verticalStartOffset - lightDistanceInDegrees * (j + 1))) * radius;
                    float leftX = (float)Math.Sin(DegreesToRadians(horizontalStartOffset + lightDistanceInDegrees * (i))) * radius; //Left and Right refer to my perception. It is backwards. (Because it is like a mirror.)
                    float rightX = (float)Math.Sin(DegreesToRadians(horizontalStartOffset + lightDistanceInDegrees * (i + 1))) * radius;
                    float leftZ = -(float)Math.Cos(DegreesToRadians(horizontalStartOffset + lightDistanceInDegrees * (i))) * radius;
                    float rightZ = -(float)Math.Cos(DegreesToRadians(horizontalStartOffset + lightDistanceInDegrees * (i + 1))) * radius;
                    Vector3 lt = new Vector3(leftX, topY, leftZ);
                    Vector3 lb = new Vector3(leftX, bottomY, leftZ);
                    Vector3 rt = new Vector3(rightX, topY, rightZ);
                    Vector3 rb = new Vector3(rightX, bottomY, rightZ);
                    LEDs[i,j] = new LEDLight(lt, rt, lb, rb, i, j);
                }
        }

        #endregion Helpers

        public void Update()
        {
            // Any exception from the overlay, the patterns or the upload is caught and ignored, so
            // the buffer keeps whatever it last held.
            try
            {
                _messageOverlay.Update();
                _patternManager.Update();
                //Now modify vertices and indices.
                for (int i = 0; i < width; i++)
                    for (int j = 0; j < height; j++)
                    {
                        // Lights are laid out row by row with six vertices each: the light at i =
                        // 1, j = 2 starts at 6 + 2·32·6 = 390.
                        int offset = i * 6 + (j * width) * (6);

                        LEDs[i, j].UpdateReference(ref shapeVertices, offset);
                    }

                if (_dynamicVertexBuffer == null)
                {
                    // The buffer is created on first use and refilled every frame; Discard lets
                    // the GPU keep drawing from the old contents while the new data is written.
                    _dynamicVertexBuffer = new DynamicVertexBuffer(_graphicsDevice, typeof(VertexPositionColorTexture), shapeVertices.Length, BufferUsage.WriteOnly);
                }
                _dynamicVertexBuffer.SetData(shapeVertices, 0, shapeVertices.Length, SetDataOptions.Discard);
            }
            catch (Exception) { }
        }

        public void RenderShape(GraphicsDevice device)
        {
            try
            {
                device.SetVertexBuffer(_dynamicVertexBuffer);
                // Three vertices a triangle: the 4416 vertices make 1472 triangles.
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, vertexIndices.Length / 3);
            }
            catch (Exception) { }
        }

        private void SetupCameraMatrix()
        {
            _viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 0), new Vector3(0, 0, -1), Vector3.Up);
        }
    }
}
