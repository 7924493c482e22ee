using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace FractureHD
{
    /// <summary>
    /// Keeps screens as a stack: the last entry is the top layer, index 0 the bottom.
    /// </summary>
    public class GameScreenManager
    {
        #region Fields
        readonly List<IGameScreen> gameScreens;

        /// <summary>
        /// Tracks the lowest screen that has visibility to the user index, so we only draw what can actually
        /// be seen. This makes everything bit more performant.
        /// </summary>
        int lowestVisibleIGameScreenIndex;
        #endregion Fields


        #region Constructors
        public GameScreenManager()
        {
            gameScreens = new List<IGameScreen>();
        }
        #endregion Constructors


        #region Operations
        public void AddGameScreen(IGameScreen gameScreen)
        {
            this.gameScreens.Add(gameScreen);
        }
        public void AddGameScreenToBottomOfStack(IGameScreen gameScreen)
        {
            // Index 0 is the bottom of the stack, so this screen is drawn first and covered by
            // every other screen.
            this.gameScreens.Insert(0, gameScreen);
        }
        public bool HasGameScreens()
        {
            if(gameScreens.Count == 0)
            {
                return false;
            }
            return true;
        }
        public void Update(GameTime gameTime)
        {
            if (gameScreens.Count == 0)
            {
                return;
            }

            #region Remove expired screens.
            // Walks backwards so RemoveAt does not shift indices that are still to be visited.
            for(int i = gameScreens.Count - 1; i >= 0; i--)
            {
                if (gameScreens[i].IsExpired)
                {
                    gameScreens.RemoveAt(i);
                }
            }
            #endregion
            #region Determine lowest visible screen layer.
            // Scans from the top down and stops at the first opaque screen; everything below it is
            // hidden. If every screen is transparent, the i == 0 test makes the bottom screen the
            // lowest visible one, and with no screens left it is 0.
            lowestVisibleIGameScreenIndex = 0;
            for(int i = gameScreens.Count - 1; i >= 0; i--)
            {
                if (gameScreens[i].IsTransparent == false 
                    || i == 0) // Add a special check in case we exceed beyond the lowest value we'd expect.
                {
                    lowestVisibleIGameScreenIndex = i;
                    break;
                }
            }
            #endregion
            #region Update
            // Runs top to bottom after expired screens are removed, so Count - 1 is the current
            // top layer.
            for (int i = gameScreens.Count - 1; i >= 0; i--)
            {
                switch (gameScreens[i].UpdateRequirements)
                {
                    case IGameScreenUpdateRequirements.AlwaysUpdate:
                        {
                            gameScreens[i].Update(gameTime);
                            break;
                        }
                    case IGameScreenUpdateRequirements.UpdateOnlyWhenIsTopLayer:
                        {
                            // Only the last screen in the list counts as the top layer, so a
                            // screen pushed above it stops its updates.
                            if(i == gameScreens.Count - 1)
                            {
                                gameScreens[i].Update(gameTime);
                            }
                            break;
                        }
                    case IGameScreenUpdateRequirements.UpdateWhenPartiallyVisible:
                        {
                            if (i >= lowestVisibleIGameScreenIndex)
                            {
                                gameScreens[i].Update(gameTime);
                            }
                            break;
                        }
                }
            }
            #endregion
        }

        public void DrawRenderTargets()
        {
            // Draws bottom to top starting at the lowest visible screen, so screens higher in the
            // stack paint over lower ones. The index is the one computed in the last Update.
            for (int i = lowestVisibleIGameScreenIndex; i < gameScreens.Count; i++)
            {
                gameScreens[i].DrawRenderTargets();
            }
        }
        public void Draw()
        {
            for (int i = lowestVisibleIGameScreenIndex; i < gameScreens.Count; i++)
            {
                gameScreens[i].Draw();
            }
        }
        #endregion Operations

        public int ScreenCount
        {
            get
            {
                return gameScreens.Count;
            }
        }
    }
}
