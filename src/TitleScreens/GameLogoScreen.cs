/*
 * Title screen that shows the game logo at 1310 by 294. Both hold actions are empty, and when the
 * screen expires it starts loading the high-score collection and initialises the flow menu that
 * follows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.HighScores;

namespace FractureHD.TitleScreens
{
    public class GameLogoScreen : TitleScreenBase
    {
        protected override int ImageWidth { get { return 1310; } }
        protected override int ImageHeight { get { return 294; } }

        public GameLogoScreen(GameSystem gameSystem)
            : base(gameSystem)
        {        
         
        }

        protected override Texture2D Texture
        {
            get
            {
                return TextureLibrary.RefractorLogo;
            }
        }

        protected override void ApplyHoldAction()
        {
           
        }

        protected override void ApplyHoldEndAction()
        {
            
        }

        protected override void ApplyExpirationAction()
        {
            HighScoreManager.LoadHighScoreCollectionAsync();
            gameSystem.InitializeFlowMenu();
        }
    }
}
