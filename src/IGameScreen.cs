namespace FractureHD
{
    /// <summary>
    /// Component that is updated and drawn every frame.
    /// </summary>
    public interface IGameDrawableComponent
    {
        void Update(Microsoft.Xna.Framework.GameTime gameTime);
        void DrawRenderTargets();
        void Draw();
    }

    /// <summary>
    /// Base interface for any screen within a game.  Examples would be the Title Screen, Main Menu, In-game, etc.
    /// </summary>
    public interface IGameScreen : IGameDrawableComponent
    {
        /// <summary>
        /// Chooses when the manager updates this screen relative to the screens above it.
        /// </summary>
        IGameScreenUpdateRequirements UpdateRequirements { get; }

        /// <summary>
        /// If TRUE, will draw even if the screen isn't the top active screen.
        /// </summary>
        bool IsTransparent { get; }

        /// <summary>
        /// Used by the GameScreenManager to determine if it's EOL. If so, the Manager will remove it.
        /// </summary>
        bool IsExpired { get; }
    }

    /// <summary>
    /// Mandates when a screen wants to get updated
    /// </summary>
    public enum IGameScreenUpdateRequirements
    {
        /// <summary>
        /// Screens expecting to always be updated.  (Idea is the final screen has input, the others should not since it's a higher screen)
        /// </summary>
        AlwaysUpdate,
        /// <summary>
        /// Screens that should update if it isn't at the top of the queue, but another screen is transparent. (Idea is to do animations, etc).
        /// </summary>
        UpdateWhenPartiallyVisible,
        /// <summary>
        /// Screens that should update when it is at the top of the queue, or hidden behind entirely transparent screens.
        /// </summary>
        UpdateOnlyWhenIsTopLayer
    }
}
