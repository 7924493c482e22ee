// Stand-in for the Xbox gamer services component: it closes a guide pane of the stand-in once the
// pane's time is up, as nothing can be done on it.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (Guide.IsVisible && DateTime.UtcNow - Guide.ShownAt >= Guide.PaneTime)
                Guide.IsVisible = false;
            base.Update(gameTime);
        }
    }
}
