using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using FractureHD.SharedGameScreenElements;
using FractureHD.GamePlay.Modes;

namespace FractureHD
{
    /// <summary>
    /// a game screen that is shown when the game is paused or a game is being aborted
    /// </summary>
    public class PauseScreen : IGameScreen, IGameDrawableComponent
    {
        private readonly GameSystem gameSystem;               //provides games resources
        private readonly PopMenuListener menuListener;          //listens for button presses for players in the game
        private readonly TransparentBackground transparentBackground;
        private readonly GamePlayBase game;
        public IGameScreenUpdateRequirements UpdateRequirements { get; private set; }
        public bool IsTransparent { get; private set; }
        public bool IsExpired { get; private set; }
        private bool IsListening = true;
        private const int width = 744;
        private const int height = 340;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gameSystem">the game context</param>
        /// <param name="players">the players in the game</param>
        /// <param name="game">the game</param>
        public PauseScreen(GameSystem gameSystem, List<PlayerIndex> players, GamePlayBase game)
        {
            // Game time is paused while the screen is being built, so the game clock has stopped
            // before this screen's first update.
            game.PauseGameTime();
            // The menu has two entries: index 0 resumes and index 1 abandons the game.
            this.menuListener = new PopMenuListener(players, 0, 2);                   //listens for button presses for players in the game
            this.transparentBackground = new TransparentBackground(0, 0, 0, 0, 64, 5);   //semi transparent background
            this.gameSystem = gameSystem;
            this.game = game;

            //Pause over game screen
            IsTransparent = true;

            //Pause Screen only updates when it is the top game screen
            UpdateRequirements = IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer;

            //pause screen is not expired
            IsExpired = false;
        }

        /// <summary>
        /// manages game state
        /// </summary>
        /// <param name="gameTime">the elapsed time</param>
        public void Update(GameTime gameTime)
        {
            // This compares the index from the previous listener update with the current one, so
            // the change sound plays once for each move. It runs before this frame's listener
            // update.
            if(menuListener.PreviousMenuIndex != menuListener.MenuIndex)
            {
                gameSystem.AudioManagerInstance.PlayChangeSelection();
            }
                
            //transparent background updates
            transparentBackground.Update();

            //if listening for input
            if (IsListening)
            {
                //update the menu listener
                menuListener.Update();

                //if resume is pressed
                if (menuListener.IsAPressed && menuListener.MenuIndex == 0)
                {
                    gameSystem.AudioManagerInstance.PlaySelect();
                    // Input stops after the first choice, so a held A cannot trigger a second
                    // selection while the background fades out.
                    IsListening = false;
                    transparentBackground.SetFadeTarget(0);
                }
                //if exit is pressed
                else if (menuListener.IsAPressed && menuListener.MenuIndex == 1)
                {
                    gameSystem.AudioManagerInstance.PlaySelect();
                    // Abandon is called at once, but the screen itself still waits for the fade to
                    // finish before it expires.
                    this.game.Abandon();
                    IsListening = false;
                    transparentBackground.SetFadeTarget(0);
                }
            }
            else if (transparentBackground.IsFadeComplete)
            {
                // The screen expires only after the fade to zero has finished, so the overlay
                // stays visible until it has faded away.
                IsExpired = true;
            }
        }

        /// <summary>
        /// draws draw render targets
        /// </summary>
        public void DrawRenderTargets()
        {
        }

        /// <summary>
        /// makes visible the pause menu
        /// </summary>
        public void Draw()
        {
            this.gameSystem.SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, this.gameSystem.CameraMatrixManagerInstance.ScaledMatrix);
            //render a semi transparent background
            this.transparentBackground.Draw(this.gameSystem.SpriteBatchInstance);

            // Only indices 0 and 1 draw a panel. Any other index shows just the background.
            if(menuListener.MenuIndex == 0)
            {
                // The panel is centred on the 1920x1080 layout: 588 + 744/2 = 960 and 370 + 340/2
                // = 540.
                this.gameSystem.SpriteBatchInstance.Draw(TextureLibrary.Pause1, new Rectangle(588,370, width, height), Color.White);
            }
            else if(menuListener.MenuIndex == 1)
            {
                this.gameSystem.SpriteBatchInstance.Draw(TextureLibrary.Pause2, new Rectangle(588, 370, width, height), Color.White);
            }

            this.gameSystem.SpriteBatchInstance.End();
        }

        /// <summary>
        /// gets the x postion to have the font message in the center
        /// </summary>
        /// <param name="font">the font being centered</param>
        /// <param name="message">the message  being horizontally centered</param>
        /// <returns>corrected x position</returns>
        private static int GetHorizontalCenter(SpriteFont font, String message)
        {
            // 960 is half the 1920-wide layout, so a message 400 pixels wide starts at x = 760.
            return 960 - (int)font.MeasureString(message).X / 2;
        }
    }
}
