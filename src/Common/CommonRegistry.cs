using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace FractureHD.Common
{
    public static class CommonRegistry
    {
        /// <summary> Registry of Avatars of signed in Gamers. </summary>
        private static readonly Dictionary<PlayerIndex, AvatarDescription> Avatars =
                        new Dictionary<PlayerIndex, AvatarDescription>();

        /// <summary> Registry of Avatars that were randomly selected. </summary>
        private static readonly Dictionary<PlayerIndex, AvatarDescription> RandomlySelectedAvatars =
                        new Dictionary<PlayerIndex, AvatarDescription>();

        /// <summary> Reference To GraphicsDevice. </summary>
        public static GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary> Reference To SpriteBatch. </summary>
        public static SpriteBatch SpriteBatch { get; private set; }

        /// <summary> Requests an Avatar Description of a signed in gamer. </summary>
        /// <param name="playerIndex"> User to request avatar for. </param>
        /// <returns> Avatar Description. </returns>
        public static AvatarDescription RequestAvatarDescription(PlayerIndex playerIndex)
        {
            // Gamer-profile avatars take precedence; a randomly chosen avatar is only returned
            // when no profile avatar has loaded for that index.
            if (Avatars.ContainsKey(playerIndex))
            {
                return Avatars[playerIndex];
            }
            if (RandomlySelectedAvatars.ContainsKey(playerIndex))
            {
                return RandomlySelectedAvatars[playerIndex];
            }
            // Null when neither registry has an entry, including while a gamer's avatar request is
            // still pending.
            return null;
        }

        public static void SetRandomlySelectedAvatar(PlayerIndex playerIndex,
                                                     AvatarDescription avatarDescription)
        {
            // Overwrites any earlier random choice for the same index; the profile registry is
            // untouched.
            RandomlySelectedAvatars[playerIndex] = avatarDescription;
        }

        /// <summary> Constructor. </summary>
        static CommonRegistry()
        {
            // Subscribed once, on first touch of the class, so only gamers who sign in after that
            // point get their avatars loaded here.
            SignedInGamer.SignedIn += SignedInGamer_SignedIn;
        }

        /// <summary> Processes a signed in player. </summary>
        private static void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // The player index travels as the async state so the callback knows which registry
            // slot to fill.
            AvatarDescription.BeginGetFromGamer(e.Gamer, LoadGamerAvatar, e.Gamer.PlayerIndex);
        }

        /// <summary> Load the Gamer's Avatar Information. </summary>
        /// <param name="result"> AsyncResult. </param>
        private static void LoadGamerAvatar(IAsyncResult result)
        {
            // Any failure fetching the avatar is swallowed, leaving the index without an entry;
            // RequestAvatarDescription then falls back to the random registry or null.
            try
            {
                AvatarDescription avatarDescription =  AvatarDescription.EndGetFromGamer(result);
                // Unboxes the state passed to BeginGetFromGamer, which is always a PlayerIndex.
                PlayerIndex playerIndex = (PlayerIndex) result.AsyncState;
                Avatars[playerIndex] = avatarDescription;
            } catch (Exception)
            {

            }
        }

        /// <summary> Registers Key Common Game Elements. </summary>
        /// <param name="graphicsDevice"> Reference To GraphicsDevice. </param>
        /// <param name="spriteBatch"> Reference To SpriteBatch. </param>
        public static void RegisterElements(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            GraphicsDevice = graphicsDevice;
            SpriteBatch = spriteBatch;
        }
    }
}
