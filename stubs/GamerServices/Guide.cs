// Stand-in for the Xbox Guide (Microsoft.Xna.Framework.GamerServices.Guide). Billing and sign-in
// can't be had here: the game always runs as the trial, nobody can buy it, and nobody signs in.
// Only a test's own call may set SimulateTrialMode to false to reach what lies behind the trial.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary> True unless a test turns it off: the purchase stand-in answers unpaid. </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary> Whether a guide screen is showing; it closes on the next GamerServicesComponent update. </summary>
        public static bool IsVisible { get; internal set; }

        /// <summary> Opens the marketplace, where nothing can be bought. </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            IsVisible = true;
        }

        /// <summary> Opens the sign-in guide, where nobody signs in. </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            IsVisible = true;
        }
    }
}
