/*
 * Draws one of the four controller face-button images (A, B, X or Y) by cutting a 512×512 cell out
 * of the shared button texture and stretching it into a caller-given screen rectangle. The cells
 * sit in a single row, starting 532 pixels apart, which leaves a 20-pixel gap between neighbours.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD
{
    public class DrawButtonHelper
    {

        private static readonly Rectangle ButtonASourceRectangle = new Rectangle(0, 0, 512, 512);
        private static readonly Rectangle ButtonBSourceRectangle = new Rectangle(532, 0, 512, 512);
        private static readonly Rectangle ButtonXSourceRectangle = new Rectangle(1064, 0, 512, 512);
        private static readonly Rectangle ButtonYSourceRectangle = new Rectangle(1596, 0, 512, 512);

        /// <summary>
        /// Any other button value, or a null ButtonsGFX, draws nothing. The white tint leaves the
        /// texture's colours unchanged. As with any SpriteBatch.Draw, the caller must already have
        /// called Begin on the batch.
        /// </summary>
        public static void DrawButton(SpriteBatch spriteBatch, ControllerButtonImages button, Rectangle onScreen)
        {
            if (button == ControllerButtonImages.A && TextureLibrary.ButtonsGFX != null)
            {
                spriteBatch.Draw(TextureLibrary.ButtonsGFX, onScreen, ButtonASourceRectangle, Microsoft.Xna.Framework.Color.White);
            }
            else if (button == ControllerButtonImages.B && TextureLibrary.ButtonsGFX != null)
            {
                spriteBatch.Draw(TextureLibrary.ButtonsGFX, onScreen, ButtonBSourceRectangle, Microsoft.Xna.Framework.Color.White);
            }
            else if (button == ControllerButtonImages.X && TextureLibrary.ButtonsGFX != null)
            {
                spriteBatch.Draw(TextureLibrary.ButtonsGFX, onScreen, ButtonXSourceRectangle, Microsoft.Xna.Framework.Color.White);
            }
            else if (button == ControllerButtonImages.Y && TextureLibrary.ButtonsGFX != null)
            {
                spriteBatch.Draw(TextureLibrary.ButtonsGFX, onScreen, ButtonYSourceRectangle, Microsoft.Xna.Framework.Color.White);
            }
        }
    }
}
