// Stand-in for the Xbox Guide (Microsoft.Xna.Framework.GamerServices.Guide). Billing and sign-in
// can't be had here: the game always runs as the trial, nobody can buy it, and nobody signs in.
// Only a test's own call may set SimulateTrialMode to false to reach what lies behind the trial.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary> How long an empty guide pane stays up before it closes by itself. </summary>
        internal static readonly TimeSpan PaneTime = TimeSpan.FromSeconds(1);

        internal static DateTime ShownAt;

        /// <summary> True unless a test turns it off: the purchase stand-in answers unpaid. </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary> Whether a guide pane is showing; the GamerServicesComponent closes it. </summary>
        public static bool IsVisible { get; internal set; }

        /// <summary> Opens the marketplace, where nothing can be bought. </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Show();
        }

        /// <summary> Opens the sign-in pane, where nobody signs in. </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Show();
        }

        private static void Show()
        {
            ShownAt = DateTime.UtcNow;
            IsVisible = true;
        }
    }
}
