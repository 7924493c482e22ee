// Stand-in for the Xbox gamer services component: each update closes the stand-in guide, which has
// nothing to show.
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
            Guide.IsVisible = false;
            base.Update(gameTime);
        }
    }
}
