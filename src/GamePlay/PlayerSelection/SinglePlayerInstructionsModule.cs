/*
 * Shows a single-player instruction panel whose two text pages take turns. Update runs a
 * four-state cycle once per call: page 1 held for 200 frames, a 30-frame cross-fade, page 2 held
 * for 200 frames, and a cross-fade back. Each state sets the alpha of the two tint colours, and
 * Draw uses those tints over a fixed background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.GamePlay.PlayerSelection
{
    public sealed class SinglePlayerInstructionsModule
    {
        private enum Mode { Page1, Fading1To2, Page2, Fading2To1 }

        private static int framesToHold = 200;
        private static int framesToFade = 30;

        private int frame = 0;
        private Mode mode = Mode.Page1;
        /// <summary>
        /// Both tints start opaque, so a Draw before the first Update shows the two pages on top of
        /// each other.
        /// </summary>
        private Color Page1 = Color.White;
        private Color Page2 = Color.White;

        public void Update()
        {
            switch (mode)
            {
                case Mode.Page1:
                    Page1 = Color.White;
                    Page2 = new Color(255, 255, 255, 0);

                    // The frame counter restarts at 0 on every change of state, so each hold lasts
                    // exactly framesToHold calls.
                    frame++;
                    if (frame >= framesToHold)
                    {
                        frame = 0;
                        mode = Mode.Fading1To2;
                    }
                    break;
                case Mode.Fading1To2:
                    // 255/30 is integer division and gives 8, so the fade moves in steps of 8. At
                    // frame 29 the incoming page reaches alpha 232 and the outgoing one 23; the
                    // hold state that follows snaps them to 255 and 0.
                    Page1.A = (byte)(255 - (255 / framesToFade) * frame);
                    Page2.A = (byte)((255 / framesToFade) * frame);

                    frame++;
                    if (frame >= framesToFade)
                    {
                        frame = 0;
                        mode = Mode.Page2;
                    }
                    break;
                case Mode.Page2:
                    Page1 = new Color(255, 255, 255, 0);
                    Page2 = Color.White;

                    frame++;
                    if (frame >= framesToHold)
                    {
                        frame = 0;
                        mode = Mode.Fading2To1;
                    }
                    break;
                case Mode.Fading2To1:
                    // Alpha is set only on A while RGB stays white; the selection screen draws with
                    // NonPremultiplied blending, so that alone fades the page.
                    Page1.A = (byte)((255 / framesToFade) * frame);
                    Page2.A = (byte)(255 - (255 / framesToFade) * frame);

                    frame++;
                    if (frame >= framesToFade)
                    {
                        frame = 0;
                        mode = Mode.Page1;
                    }
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (TextureLibrary.SinglePlayerInstructionsBackground != null)
            {
                // The background is drawn first so both pages blend over it; the two pages use
                // different rectangles and overlap.
                spriteBatch.Draw(TextureLibrary.SinglePlayerInstructionsBackground, new Rectangle(576, 248, 1178, 750), Color.White);
            }
            if (TextureLibrary.SinglePlayerInstructionsPage1 != null)
            {
                spriteBatch.Draw(TextureLibrary.SinglePlayerInstructionsPage1, new Rectangle(714, 480, 888, 451), Page1);
            }
            if (TextureLibrary.SinglePlayerInstructionsPage2 != null)
            {
                spriteBatch.Draw(TextureLibrary.SinglePlayerInstructionsPage2, new Rectangle(620, 473 , 1076, 465), Page2);
            }
        }
    }
}
