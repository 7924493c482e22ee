/*
 * Hosts the game loop. It sets the back buffer size, then in LoadContent builds the shared
 * managers, effects, fonts and first screen, and each frame updates and draws them in a fixed
 * order. Public fields give these shared objects to the screens and menus that receive this
 * instance, and the Start methods push a new game mode screen onto the screen manager. The flow
 * menu stays null until InitializeFlowMenu is called, so Update and Draw check for it before using
 * it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using FractureHD.Common;
using FractureHD.Audio;
using FractureHD.SharedGameScreenElements;
using FractureHD.FlowMenu;
using FractureHD.LED;
using FractureHD.GamePlay.Modes;
using FractureHD.TitleScreens;
using FractureHD.GamePlay;
using FractureHD.GamePlay.Modes.Battle;
using FractureHD.GamePlay.ErasureGraphics;

namespace FractureHD
{
    public class GameSystem : Game
    {
        /// <summary>
        /// Loaded in LoadContent, so these are null until it has run.
        /// </summary>
        public SpriteFont Font12, Font24, Font36;           //fonts used in the game

        public FlowMenu.FlowMenu flowMenu;                  //root of the flow menu tree

        /// <summary>
        /// All of these are created in LoadContent, so code that runs before it must not touch
        /// them.
        /// </summary>
        public GameScreenManager GameScreenManagerInstance;
        public CameraMatrixManager CameraMatrixManagerInstance;
        public AudioManager AudioManagerInstance;
        public ErasureManager ErasureGraphicsManager;
        public VibrationManager VibrationManagerInstance;

        private readonly GraphicsDeviceManager _graphics;
        public SpriteBatch SpriteBatchInstance;
        public BasicEffect LEDEffect;
        public BasicEffect FlowMenuEffect;

        public LEDDisplay LEDDisplaySystem;

        public GameSystem()
        {
            // The device manager is created in the constructor so it exists when the base Game
            // sets up the graphics device.
            this._graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";

            // Multisampling stays off: where the display offers no multisampled visual (a virtual
            // display, for one) asking for it leaves the device uncreated.
            _graphics.PreferMultiSampling = false;

            // The handler runs while device settings are prepared and leaves them as they are.
            _graphics.PreparingDeviceSettings += graphics_PreparingDeviceSettings;
        }

        protected void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Each Start method builds one game mode screen from its arguments and pushes it onto the
        /// screen manager, which then updates and draws it with the other screens.
        /// </summary>
        public void StartGameSinglePlayer(PlayerIndex playerIndex, AvatarDescription avatarDescription)
        {
            SinglePlayer game = new SinglePlayer(this, playerIndex, avatarDescription);
            GameScreenManagerInstance.AddGameScreen(game);
        }

        public void StartGameCooperative(List<PlayerIndex> players, Dictionary<PlayerIndex, AvatarDescription> playerAvatars)
        {
            Cooperative coop = new Cooperative(this, players, playerAvatars);
            GameScreenManagerInstance.AddGameScreen(coop);
        }

        public void StartGameBattle(PlayerIndex player1, PlayerIndex player2, int gamesWonPlayer1, int gamesWonPlayer2, AvatarDescription player1Avatar, AvatarDescription player2Avatar)
        {
            PlayerVsPlayerLocal playerVsPlayerLocal = new PlayerVsPlayerLocal(this, gamesWonPlayer1, gamesWonPlayer2, player1, player2, player1Avatar, player2Avatar);
            GameScreenManagerInstance.AddGameScreen(playerVsPlayerLocal);
        }

        public void StartGameBattleVsRobot(PlayerIndex playerOne, int playerWins, int robotWins, AvatarDescription playerAvatar, AvatarDescription robotAvatar, int robotLevel)
        {
            PlayerVsXboxLocal playerVsRobot = new PlayerVsXboxLocal(this, playerWins, robotWins, playerOne, playerAvatar, robotAvatar, robotLevel);
            GameScreenManagerInstance.AddGameScreen(playerVsRobot);
        }

        protected override void Initialize()
        {
            // Any window width other than 1920 falls back to 1280x720. A 1920 wide window gets
            // 1920x1080, while a 1600 wide one gets 1280x720.
            if (Window.ClientBounds.Width != 1920)
            {
                this._graphics.PreferredBackBufferWidth = 1280;
                this._graphics.PreferredBackBufferHeight = 720;
            }
            else
            {
                this._graphics.PreferredBackBufferWidth = 1920;
                this._graphics.PreferredBackBufferHeight = 1080;
            }

            // Applied before base.Initialize, which calls LoadContent, so the camera manager built
            // there reads the chosen back buffer size.
            this._graphics.ApplyChanges();

            // The gamer services component backs the Guide and signed-in gamer calls that screens
            // such as the nag screen make.
            Components.Add(new GamerServicesComponent(this));

            base.Initialize();

        }

        internal void InitializeFlowMenu()
        {
            flowMenu = new FlowMenu.FlowMenu(this);
        }

        protected override void LoadContent()
        {
            SpriteBatchInstance = new SpriteBatch(GraphicsDevice);
            // The sprite batch must exist before registration, because CommonRegistry hands this
            // same instance to other screens for drawing.
            CommonRegistry.RegisterElements(this.GraphicsDevice, this.SpriteBatchInstance);

            this.LEDDisplaySystem = new LEDDisplay(GraphicsDevice);
            VibrationManagerInstance = new VibrationManager();
            
            // Add manager instances
            this.ErasureGraphicsManager = new ErasureManager();

            // The library is set up before the splash and main texture loads below. Textures can
            // still be null on early frames, and Draw checks for that.
            TextureLibrary.InitializeLibrary(this);
            AudioManagerInstance = new AudioManager();
            // The camera manager gets the 1920x1080 layout size and the back buffer size chosen in
            // Initialize. Its ScaledMatrix is passed to the sprite batches in this document.
            this.CameraMatrixManagerInstance = new CameraMatrixManager(1920, 1080, this._graphics.PreferredBackBufferWidth, this._graphics.PreferredBackBufferHeight);
            GameScreenManagerInstance = new GameScreenManager();

            InitializeLEDEffect();
            InitializeFlowMenuEffect();
            TextureLibrary.LoadSplashTextures();
            TextureLibrary.StartLoadingTextures();
            this.Font12 = Content.Load<SpriteFont>("Miramonte12");
            this.Font24 = Content.Load<SpriteFont>("Miramonte24");
            this.Font36 = Content.Load<SpriteFont>("Miramonte36");

            // The company logo screen is the first one, so the game flow starts from it.
            GameScreenManagerInstance.AddGameScreen(new CompanyLogoScreen(this));
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            this.LEDDisplaySystem.Update();
            this.CameraMatrixManagerInstance.Update();
            GameScreenManagerInstance.Update(gameTime);

            VibrationManagerInstance.Update();
            // This runs after the LED display and camera updates, so the view joins this frame's
            // display matrix with this frame's rotation.
            LEDEffect.View = LEDDisplaySystem.ViewMatrix * CameraMatrixManagerInstance.RotationMatrix;
            AudioManagerInstance.Update();
            if (flowMenu != null)
                flowMenu.Update();

            // When the screen stack is empty, the flow menu is shown again, but only once it has
            // been created.
            if (!GameScreenManagerInstance.HasGameScreens() && flowMenu != null)
                flowMenu.ShowMenu();

            // Update separate managers
            this.ErasureGraphicsManager.Update();

            base.Update(gameTime);
        }

        public void InitializeLEDEffect()
        {
            LEDEffect = new BasicEffect(GraphicsDevice);
            LEDEffect.World = Matrix.Identity;
            LEDEffect.TextureEnabled = true;
            LEDEffect.VertexColorEnabled = true;
            LEDEffect.World = Matrix.Identity;

            // A width of 1.92 and a height of 1.08 at near plane 1 give a 16:9 frustum that
            // reaches to depth 100.
            LEDEffect.Projection = Matrix.CreatePerspective(1.92f, 1.08f, 1, 100);
        }

        public void InitializeFlowMenuEffect()
        {
            FlowMenuEffect = new BasicEffect(GraphicsDevice);
            FlowMenuEffect.World = Matrix.Identity;
            // The camera sits at (0, 1, 5) and looks at (2, 1, 0) with Y up, so it faces the menu
            // from the front and toward +X.
            FlowMenuEffect.View = Matrix.CreateLookAt(new Vector3(0.0f, 0.5f+0.5f, 5.0f), new Vector3(2.0f, .5f+0.5f, 0.0f), new Vector3(0, 1, 0));
            FlowMenuEffect.Projection = Matrix.CreatePerspective(1.92f, 1.08f, 1, 100);
            FlowMenuEffect.TextureEnabled = true;
            FlowMenuEffect.VertexColorEnabled = true;
        }

        protected override void Draw(GameTime gameTime)
        {
            // Render targets are filled first, so their contents are ready before the back buffer
            // is cleared and drawn to.
            GameScreenManagerInstance.DrawRenderTargets();

            // Layers are drawn back to front: the LED display, then the flow menu background and
            // menu, then the game screens, then the erasure graphics on top.
            GraphicsDevice.Clear(Color.Black);
            GraphicsDevice.BlendState = BlendState.Opaque;

            // Skipped until the LED texture has loaded.
            if (TextureLibrary.LEDTexture != null)
            {
                foreach (EffectPass pass in LEDEffect.CurrentTechnique.Passes)
                {
                    // The texture is set before pass.Apply(), so the pass draws with it.
                    LEDEffect.Texture = TextureLibrary.LEDTexture;
                    pass.Apply();

                    LEDDisplaySystem.RenderShape(GraphicsDevice);
                }
            }

            if (flowMenu != null)
            {
                flowMenu.DrawBackground(SpriteBatchInstance);

                // Alpha blending is switched on for the flow menu drawn over its background.
                GraphicsDevice.BlendState = BlendState.AlphaBlend;

                DepthStencilState depthStencilState = new DepthStencilState();
                depthStencilState.CounterClockwiseStencilDepthBufferFail = StencilOperation.Keep;
                depthStencilState.CounterClockwiseStencilFail = StencilOperation.Keep;
                depthStencilState.CounterClockwiseStencilFunction = CompareFunction.Always;
                depthStencilState.CounterClockwiseStencilPass = StencilOperation.Keep;
                depthStencilState.DepthBufferEnable = true;
                depthStencilState.DepthBufferFunction = CompareFunction.LessEqual;
                depthStencilState.DepthBufferWriteEnable = true;
                GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                if (TextureLibrary.FlowMenuTexture != null)
                {
                    foreach (EffectPass pass in FlowMenuEffect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        FlowMenuEffect.Texture = TextureLibrary.FlowMenuTexture;
                        this.flowMenu.Draw(GraphicsDevice);
                    }
                }
            }
            // Game screens are drawn after the menu, so they appear above it.
            GameScreenManagerInstance.Draw();

            // The erasure graphics use the same camera scaled matrix that the screens use with
            // their sprite batches, so they share one coordinate space.
            SpriteBatchInstance.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, CameraMatrixManagerInstance.ScaledMatrix);
            this.ErasureGraphicsManager.Draw(this.SpriteBatchInstance);
            SpriteBatchInstance.End();

            base.Draw(gameTime);
        }
    }
}
