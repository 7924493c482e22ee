/*
 * Base for a transparent selection screen that updates only when it is the top layer, where up to
 * four pads claim, confirm or leave player modules that subclasses create in
 * SetupSelectionModules. Each Update advances the background and modules and expires the screen
 * once every module is empty. It also turns fresh A, B and Y presses into join/confirm,
 * unconfirm/leave and avatar-change actions, then lets the subclass try to start the game through
 * TryToStartGame. Draw renders all modules and the subclass title in one sprite batch under the
 * camera's scaled matrix.
 */
namespace FractureHD.GamePlay.PlayerSelection
{
    using System.Collections.Generic;
    using ControllerMonitor;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Modes;
    using SharedGameScreenElements;

    public abstract class PlayerSelectionScreenBase : IGameScreen, IGameDrawableComponent
    {
        /// <summary>
        /// May be null; AbandonPreviousGame abandons it only when it is set.
        /// </summary>
        protected GamePlayBase previousGame;
        protected PlayerIndex? initiatingPlayerIndex;
        protected List<PlayerIndexMonitor> controllers;
        protected TransparentBackground background;
        /// <summary>
        /// Must be assigned by the subclass before the first Update, Draw or DrawRenderTargets,
        /// since every loop here iterates it.
        /// </summary>
        protected List<PlayerSelectionModule> selectionModules;
        protected bool isExpired;
        protected GameSystem gameSystem;

        protected PlayerSelectionScreenBase(GameSystem gameSystem, PlayerIndex? initiatingPlayerIndex)
        {
            this.gameSystem = gameSystem;
            this.initiatingPlayerIndex = initiatingPlayerIndex;

            controllers = new List<PlayerIndexMonitor>();
            controllers.Add(new PlayerIndexMonitor(PlayerIndex.One));
            controllers.Add(new PlayerIndexMonitor(PlayerIndex.Two));
            controllers.Add(new PlayerIndexMonitor(PlayerIndex.Three));
            controllers.Add(new PlayerIndexMonitor(PlayerIndex.Four));

            // Each monitor is updated once here, before the screen's first Update polls it.
            foreach (PlayerIndexMonitor m in controllers)
            {
                m.Update();
            }

            background = new TransparentBackground(0, 0, 0, 0, 128, 5);
        }

        protected abstract void DrawTitle(SpriteBatch spriteBatch);

        protected abstract void TryToStartGame();
        protected abstract void SetupSelectionModules();

        protected void AbandonPreviousGame()
        {
            if (previousGame != null)
            {
                previousGame.Abandon();
            }
        }

        /// <summary>
        /// True only when no module has a player, including for an empty list; Update uses this to
        /// close the screen.
        /// </summary>
        protected bool AreAllModulesAbandoned()
        {
            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasPlayer)
                {
                    return false;
                }
            }

            return true;
        }

        protected int HowManyPlayersConfirmed()
        {
            int numberConfirmed = 0;

            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasConfirmedStart)
                {
                    numberConfirmed++;
                }
            }

            return numberConfirmed;
        }

        /// <summary>
        /// Counts modules that have a player who has not yet confirmed.
        /// </summary>
        protected int HowManyPlayersPendingConfirmed()
        {
            int numberConfirmed = 0;

            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasConfirmedStart == false && module.HasPlayer)
                {
                    numberConfirmed++;
                }
            }

            return numberConfirmed;
        }


        public virtual void DrawRenderTargets()
        {
            foreach (PlayerSelectionModule m in selectionModules)
            {
                m.DrawRenderTargets();
            }
        }

        public virtual void Draw()
        {
            // Uses BackToFront sorting with non-premultiplied blending, and the camera's scaled
            // matrix maps drawing coordinates onto the screen.
            gameSystem.SpriteBatchInstance.Begin(
                SpriteSortMode.BackToFront,
                BlendState.NonPremultiplied,
                SamplerState.LinearClamp,
                DepthStencilState.None,
                RasterizerState.CullNone,
                null,
                gameSystem.CameraMatrixManagerInstance.ScaledMatrix);

            foreach (PlayerSelectionModule m in selectionModules)
            {
                m.Draw(gameSystem.SpriteBatchInstance);
            }

            // The title is drawn after the modules within the same batch.
            DrawTitle(gameSystem.SpriteBatchInstance);

            gameSystem.SpriteBatchInstance.End();
        }

        public IGameScreenUpdateRequirements UpdateRequirements
        {
            get { return IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer; }
        }

        public bool IsTransparent
        {
            get { return true; }
        }

        public bool IsExpired
        {
            get { return isExpired; }
        }

        public virtual void Update(GameTime gameTime)
        {
            background.Update();

            // Modules and background keep updating after the screen has expired; only input
            // handling and start checks stop.
            foreach (PlayerSelectionModule m in selectionModules)
            {
                m.Update(gameTime);
            }

            if (isExpired)
            {
                return;
            }

            // Once every player has left, the screen expires without starting a game.
            if (AreAllModulesAbandoned())
            {
                isExpired = true;
                return;
            }


            foreach (PlayerIndexMonitor m in controllers)
            {
                m.Update();

                // Only a fresh press counts: the button is pressed now and was released in the
                // previous state. A pad acts on at most one button per frame, checked in the order
                // A, B, Y.
                if (m.currentState.Buttons.A == ButtonState.Pressed && m.previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    HandlePressedA(m.playerIndex);
                }
                else if (m.currentState.Buttons.B == ButtonState.Pressed && m.previousGamePadState.Buttons.B == ButtonState.Released)
                {
                    HandlePressedB(m.playerIndex);
                }
                else if (m.currentState.Buttons.Y == ButtonState.Pressed && m.previousGamePadState.Buttons.Y == ButtonState.Released)
                {
                    HandlePressedY(m.playerIndex);
                }

            }

            // Runs after input on every frame, so a confirmation made this frame can start the
            // game at once.
            TryToStartGame();
        }

        /// <summary>
        /// A pad that already owns a module confirms it; otherwise it joins the first empty module,
        /// and nothing happens if every module is taken.
        /// </summary>
        protected void HandlePressedA(PlayerIndex playerIndex)
        {
            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasPlayer && module.PlayerIndex == playerIndex)
                {
                    module.ConfirmStart();
                    return;
                }
            }

            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (!module.HasPlayer)
                {
                    module.Join(playerIndex);
                    return;
                }
            }
        }

        /// <summary>
        /// B steps back one stage: a confirmed player unconfirms, and an unconfirmed player leaves
        /// the module.
        /// </summary>
        protected void HandlePressedB(PlayerIndex playerIndex)
        {
            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasPlayer && module.PlayerIndex == playerIndex)
                {
                    if (module.HasConfirmedStart)
                    {
                        module.UnConfirmStart();
                    }
                    else
                    {
                        module.Abandon();
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Unlike A and B, this does not stop at the first match, so every unconfirmed module owned
        /// by the pad gets a new avatar.
        /// </summary>
        protected void HandlePressedY(PlayerIndex playerIndex)
        {
            foreach (PlayerSelectionModule module in selectionModules)
            {
                if (module.HasPlayer && module.HasConfirmedStart == false && module.PlayerIndex == playerIndex)
                {
                    module.NewAvatar();
                }
            }
        }
    }
}
