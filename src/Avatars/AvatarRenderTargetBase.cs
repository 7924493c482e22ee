/*
 * Abstract base that gives each derived avatar renderer an off-screen surface. The constructor
 * stores the device and the size, then allocates one colour render target of that size with no
 * mipmaps and a 24-bit depth, 8-bit stencil buffer. RenderTarget is a public field, so callers
 * read it directly.
 */
namespace FractureHD.Avatars
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    public abstract class AvatarRenderTargetBase
    {
        protected readonly GraphicsDevice device;
        protected readonly int width;
        protected readonly int height;
        public RenderTarget2D RenderTarget;

        public AvatarRenderTargetBase(GraphicsDevice device, int width, int height)
        {
            this.device = device;
            this.width = width;
            this.height = height;

            RenderTarget = new RenderTarget2D(device, width, height, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
        }
    }
}
