/*
 * Manages one player's slot on the selection screen: which controller owns it, whether that player
 * has confirmed, and the framed avatar shown inside it. A slot starts empty or is built already
 * joined. Join and Abandon create or drop the AvatarPhotoFrame, and the confirm methods flip the
 * ready state. Each frame the owner calls Update, then DrawRenderTargets to paint the avatar into
 * its target, then Draw, which lays the panel graphic and that target onto the screen at the
 * slot's position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using FractureHD.Avatars;
using FractureHD.Common;

namespace FractureHD.GamePlay.PlayerSelection
{
    /// <summary>
    /// PlayerSelectionModule allows you to add, remove, and take note of which players you have in the game.
    /// </summary>
    public sealed class PlayerSelectionModule
    {
        AvatarPhotoFrame avatarPhotoFrame;
        public bool IsAvatarHidden;

        readonly bool canBeRobot;
        /// <summary>
        /// These are static, so they are loaded once, on first construction, and shared by every
        /// slot.
        /// </summary>
        static Texture2D join, ready, waiting, robot, robotEasierDisabled, robotHarderDisabled;
        readonly GameSystem gameSystem;

        readonly int OnScreenPositionX, OnScreenPositionY;

        PlayerIndex playerIndex;
        public PlayerIndex PlayerIndex
        {
            get
            {
                return playerIndex;
            }
        }
        bool hasPlayer;
        public bool HasPlayer
        {
            get
            {
                return hasPlayer;
            }
        }
        bool hasConfirmedStart;
        public bool HasConfirmedStart
        {
            get
            {
                return hasConfirmedStart;
            }
        }

        public PlayerSelectionModule(GameSystem gameSystem, int OnScreenPositionX, int OnScreenPositionY, bool canBeRobot)
        {
            this.gameSystem = gameSystem;
            // gameSystem is assigned just before this call because texture loading reads its
            // content manager.
            InitializeTextures();
            this.OnScreenPositionX = OnScreenPositionX;
            this.OnScreenPositionY = OnScreenPositionY;
            this.canBeRobot = canBeRobot;
        }
        public PlayerSelectionModule(GameSystem gameSystem, int OnScreenPositionX, int OnScreenPositionY, PlayerIndex playerIndex, AvatarDescription avatar, bool canBeRobot)
            : this(gameSystem, OnScreenPositionX, OnScreenPositionY, canBeRobot)
        {
            this.avatarPhotoFrame = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, playerIndex);
            // The frame first loads the player's own description or a random one, then the given
            // one replaces it; a null avatar leaves the first in place, because the setter ignores
            // null.
            this.avatarPhotoFrame.AvatarDescription = avatar;
            this.playerIndex = playerIndex;
            this.hasPlayer = true;
        }
        public PlayerSelectionModule(GameSystem gameSystem, int OnScreenPositionX, int OnScreenPositionY, PlayerIndex playerIndex, bool canBeRobot)
            : this(gameSystem, OnScreenPositionX, OnScreenPositionY, canBeRobot)
        {
            this.Join(playerIndex);
        }

        void InitializeTextures()
        {
            if (join == null)
            {
                join = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\PlayerSelectionJoin");
            }
            if (ready == null)
            {
                ready = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\PlayerSelectionReady");
            }
            if (waiting == null)
            {
                waiting = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\PlayerSelectionWaiting");
            }
            if (robot == null)
            {
                robot = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelection");
            }
            if (robotEasierDisabled == null)
            {
                robotEasierDisabled = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelectionEasierDisabled");
            }
            if (robotHarderDisabled == null)
            {
                robotHarderDisabled = gameSystem.Content.Load<Texture2D>(@"GamePlay\PlayerSelection\RobotSelectionHarderDisabled");
            }
        }

        public void Join(PlayerIndex playerIndex)
        {
            this.avatarPhotoFrame = new AvatarPhotoFrame(CommonRegistry.GraphicsDevice, playerIndex);
            this.playerIndex = playerIndex;
            this.hasPlayer = true;
            // The frame built above has already chosen a registry or random avatar; when the
            // registry returns a description, the frame's avatar is rebuilt from it, and otherwise
            // the frame's choice stays.
            AvatarDescription desc = CommonRegistry.RequestAvatarDescription(playerIndex);
            if (desc != null)
            {
                this.avatarPhotoFrame.AvatarDescription = desc;
            }
        }
        public AvatarDescription AvatarDescription
        {
            get
            {
                return this.avatarPhotoFrame.AvatarDescription;
            }
        }

        public AvatarPhotoFrame AvatarPhotoFrame
        {
            get
            {
                return avatarPhotoFrame;
            }
        }


        /// <summary>
        /// This needs a joined slot: the frame is used without a check and is null before Join and
        /// after Abandon.
        /// </summary>
        public void ConfirmStart()
        {
            this.avatarPhotoFrame.Play(AvatarAnimationPreset.Celebrate);
            this.hasConfirmedStart = true;
        }
        public void UnConfirmStart()
        {
            this.hasConfirmedStart = false;
        }

        /// <summary>
        /// With the frame cleared, Update, DrawRenderTargets and Draw all skip the avatar.
        /// </summary>
        public void Abandon()
        {
            this.hasPlayer = false;
            this.avatarPhotoFrame = null;
        }
        public void NewAvatar()
        {
            this.avatarPhotoFrame.NewRandomAvatar();
            if (this.hasPlayer)
            {
                // Records the new random description for this player index in the shared registry.
                CommonRegistry.SetRandomlySelectedAvatar(playerIndex, this.avatarPhotoFrame.AvatarDescription);
            }
        }

        public void DrawRenderTargets()
        {
            if (avatarPhotoFrame != null)
            {
                avatarPhotoFrame.DrawRenderTargets();
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Only one panel is drawn, chosen in this order: confirmed shows waiting, joined shows
            // ready, and an empty slot shows join, or robot when the slot can be a robot. All use
            // one rectangle, 24 pixels up and left of the slot position, 396 by 760.
            if (hasConfirmedStart)
            {
                spriteBatch.Draw(waiting, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, 396, 760), Color.White);
            }
            else if (hasPlayer)
            {
                spriteBatch.Draw(ready, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, 396, 760), Color.White);
            }
            else if (!canBeRobot)
            {
                spriteBatch.Draw(join, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, 396, 760), Color.White);
            }
            else
            {
                spriteBatch.Draw(robot, new Rectangle(OnScreenPositionX - 24, OnScreenPositionY - 24, 396, 760), Color.White);
            }
            // The avatar target is drawn at its own 400×600 size, 112 pixels below the slot's top
            // so that it sits inside the panel. IsAvatarHidden hides it without dropping the
            // frame.
            if (!IsAvatarHidden && avatarPhotoFrame != null && avatarPhotoFrame.RenderTarget != null)
            {
                spriteBatch.Draw(avatarPhotoFrame.RenderTarget, new Rectangle(OnScreenPositionX - 26, OnScreenPositionY + 112, 400, 600), Color.White);
            }
        }
        public void Update(GameTime gameTime)
        {
            if (this.avatarPhotoFrame != null)
            {
                this.avatarPhotoFrame.Update(gameTime);
            }
        }
    }
}
