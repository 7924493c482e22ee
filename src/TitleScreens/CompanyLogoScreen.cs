/*
 * Shows the company logo texture at 1500 by 610 through the title screen base. The hold actions do
 * nothing, and when it expires it queues GameLogoScreen, which chains the title screens in order.
 */
#region Using Statements
#endregion

namespace FractureHD.TitleScreens
{
    public class CompanyLogoScreen : TitleScreenBase
    {
        public CompanyLogoScreen(GameSystem gameSystem)
            : base(gameSystem)
        {
        }

        #region Overrides

        protected override int ImageWidth
        {
            get { return 1500; }
        }

        protected override int ImageHeight
        {
            get { return 610; }
        }

        protected override Microsoft.Xna.Framework.Graphics.Texture2D Texture
        {
            get { return TextureLibrary.CompanyLogo; }
        }

        protected override void ApplyHoldAction()
        {
        }

        protected override void ApplyHoldEndAction()
        {
        }

        protected override void ApplyExpirationAction()
        {
            gameSystem.GameScreenManagerInstance.AddGameScreen(new GameLogoScreen(gameSystem));
        }

        #endregion
    }
}
