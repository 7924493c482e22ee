/*
 * Manages the robot opponent's panel: a difficulty level from 1 to 10, a photo frame holding a
 * random or given avatar, and the panel art around them. Each frame, Update reads the given
 * player's controller and turns stick or D-pad holds into level steps with auto-repeat. It then
 * updates the avatar and clamps the level. The three panel textures are static, loaded by the
 * first module created and shared by every instance. The owning screen calls Update,
 * DrawRenderTargets and Draw, and may set IsAvatarHidden to show the avatar elsewhere.
 */
namespace FractureHD.GamePlay.PlayerSelection
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using FractureHD.Avatars;
    using FractureHD.Common;
    using FractureHD.ControllerMonitor;

    internal sealed class RobotSelectorModule
    {
        private const int minLevel = 1;
        private const int maxLevel = 10;

        private readonly PlayerIndexMonitor controllerMonitor;

        /// <summary>
        /// Static, so every instance shares one load. Draw returns early until all three textures
        /// are present.
        /// </summary>
        static private Texture2D robot;
        static private Texture2D robotEasierDisabled;
        static private Texture2D robotHarderDisabled;

        private readonly AvatarPhotoFrame avatarPhotoFrame;
        public bool IsAvatarHidden = false;

        private readonly GameSystem gameSystem;

        private readonly int OnScreenPositionX;
        private readonly int OnScreenPositionY;

        private int level;
        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
                // Every assignment through the property is clamped; for example, 12 becomes 10 and
                // 0 becomes 1.
                ClampLevelValues();
            }
        }

        private readonly PlayerIndex playerIndex;

        /// <summary>
        /// These count consecutive frames a direction is held. DownHeldFrames grows while pushing
        /// up and raises the level; UpHeldFrames grows while pushing down and lowers it.
        /// </summary>
        private int DownHeldFrames;
        private int UpHeldFrames;

        public RobotSelectorModule(GameSystem gameSystem, int OnScreenPositionX, int OnScreenPositionY, PlayerIndex playerIndex)
        {
            this.gameSystem = gameSystem;

            InitializeTextures();

            this.OnScreenPositionX = OnScreenPositionX;
            this.OnScreenPositionY = OnScreenPositionY;

            this.playerIndex = playerIndex;

            avatarPhotoFrame = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, this.playerIndex);

            // A fresh module starts with a random avatar, whereas the other constructor takes a
            // given one.
            this.avatarPhotoFrame.NewRandomAvatar();

            this.controllerMonitor = new PlayerIndexMonitor(playerIndex);
            this.controllerMonitor.Update();
        }

        public RobotSelectorModule(GameSystem gameSystem, int OnScreenPositionX, int OnScreenPositionY, AvatarDescription avatar, int level, PlayerIndex playerIndex)
        {
            this.gameSystem = gameSystem;

            InitializeTextures();

            this.OnScreenPositionX = OnScreenPositionX;
            this.OnScreenPositionY = OnScreenPositionY;

            this.playerIndex = playerIndex;

            avatarPhotoFrame = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, this.playerIndex);

            this.avatarPhotoFrame.AvatarDescription = avatar;

            this.controllerMonitor = new PlayerIndexMonitor(playerIndex);

            // The field is set directly, bypassing the property, so this value is clamped only at
            // the next Update.
            this.level = level;
        }

        private void InitializeTextures()
        {
            // Each texture is loaded only while still null, so later modules reuse the first load.
            if (robot == null)
            {
                robot = this.gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelection");
            }
            if (robotEasierDisabled == null)
            {
                robotEasierDisabled = this.gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelectionEasierDisabled");
            }
            if (robotHarderDisabled == null)
            {
                robotHarderDisabled = this.gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelectionHarderDisabled");
            }
        }

        public AvatarDescription AvatarDescription
        {
            get
            {
                return avatarPhotoFrame.AvatarDescription;
            }
        }

        public AvatarPhotoFrame AvatarPhotoFrame
        {
            get
            {
                return avatarPhotoFrame;
            }
        }

        public void NewAvatar()
        {
            avatarPhotoFrame.NewRandomAvatar();
        }

        public void DrawRenderTargets()
        {
            if (avatarPhotoFrame != null)
            {
                //Draw Avatar Frame
                avatarPhotoFrame.DrawRenderTargets();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (robot == null || robotEasierDisabled == null || robotHarderDisabled == null)
            {
                return;
            }

            const int robotWidth = 396;
            const int robotHeight = 760;

            // At either end of the range, the art for that end's disabled direction is drawn
            // instead of the normal panel.
            if (Level == minLevel)
            {
                spriteBatch.Draw(robotEasierDisabled, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, robotWidth, robotHeight), Color.White);
            }
            else if (Level == maxLevel)
            {
                spriteBatch.Draw(robotHarderDisabled, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, robotWidth, robotHeight), Color.White);
            }
            else
            {
                spriteBatch.Draw(robot, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, robotWidth, robotHeight), Color.White);
            }

            string levelString = "Level " + Level;

            // The level text is centred on x = position + 174 (25 + 149) by subtracting half its
            // measured width.
            spriteBatch.DrawString(gameSystem.Font24, levelString, new Vector2(OnScreenPositionX + 25 + 149 - gameSystem.Font24.MeasureString(levelString).X / 2, OnScreenPositionY + 201 + 20), Color.White);

            if (!IsAvatarHidden && avatarPhotoFrame != null && avatarPhotoFrame.RenderTarget != null)
            {
                spriteBatch.Draw(
                       avatarPhotoFrame.RenderTarget,
                        new Rectangle(OnScreenPositionX - 26, OnScreenPositionY + 112, 400, 600),
                        Color.White);
            }
        }

        public void Update(GameTime gameTime)
        {
            controllerMonitor.Update();

            // The stick must pass 0.85 in either direction to count, so slight tilts are ignored.
            if (controllerMonitor.currentState.ThumbSticks.Left.Y < -0.85f || controllerMonitor.currentState.DPad.Down == ButtonState.Pressed)
            {
                UpHeldFrames++;
            }
            else
            {
                UpHeldFrames = 0;
            }

            if (controllerMonitor.currentState.ThumbSticks.Left.Y > 0.85f || controllerMonitor.currentState.DPad.Up == ButtonState.Pressed)
            {
                DownHeldFrames++;
            }
            else
            {
                DownHeldFrames = 0;
            }

            // A step happens on the first held frame, then from frame 10 on every fifth frame.
            // Holding for 20 frames steps at frames 1, 10, 15 and 20, which is four levels.
            const int holdLegenghtToFrameMod = 10;

            if (DownHeldFrames == 1 || (DownHeldFrames >= holdLegenghtToFrameMod && DownHeldFrames % 5 == 0))
            {
                level++;
            }

            if (UpHeldFrames == 1 || (UpHeldFrames >= holdLegenghtToFrameMod && UpHeldFrames % 5 == 0))
            {
                level--;
            }

            //Update Avatar
            if (avatarPhotoFrame != null)
            {
                avatarPhotoFrame.Update(gameTime);
            }

            // The steps above change the field without clamping, so this pulls it back. Holding up
            // at level 10 briefly gives 11, which returns to 10 here.
            ClampLevelValues();
        }

        private void ClampLevelValues()
        {
            if (level > maxLevel)
            {
                level = maxLevel;
            }
            if (level < minLevel)
            {
                level = minLevel;
            }
        }
    }
}
