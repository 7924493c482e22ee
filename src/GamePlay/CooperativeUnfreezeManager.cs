using System;
namespace FractureHD.GamePlay
{
    internal class CooperativeUnfreezeManager
    {
        private readonly UserControlManagerBase[] userControlManagers;

        /// <summary>
        /// Constructed to maintain the coherency of the freezes between multiple user control managers.
        /// </summary>
        /// <param name="userControlManagers">The array must not be null or empty</param>
        /// <exception cref="Exception">Argument must not be null or empty</exception>
        public CooperativeUnfreezeManager(UserControlManagerBase[] userControlManagers)
        {
            this.userControlManagers = userControlManagers;
            // Checked after assignment; the throw still prevents any use of a null or empty array.
            if (this.userControlManagers == null || this.userControlManagers.Length == 0)
            {
                throw new Exception("cannot be null or empty.");
            }
        }

        public void Update()
        {
            //find out if any are frozen            
            UserControlManagerBase yetFrozen = null;
            for (int i = 0; i < userControlManagers.Length; i++)
            {
                // Among frozen managers, the one that froze earliest is chosen to unfreeze first,
                // so at most one is released each Update.
                if (userControlManagers[i].IsFrozen)
                {
                    if (yetFrozen == null)
                    {
                        yetFrozen = userControlManagers[i];
                    }
                    else if (userControlManagers[i].LastFrozenAt < yetFrozen.LastFrozenAt)
                    {
                        yetFrozen = userControlManagers[i];
                    }
                }
            }

            if (yetFrozen == null)
            {
                //noone is frozen
                return;
            }

            //if we can "Unfreeze" and start at the last time we Froze then we can start safely
            if (yetFrozen.CanCooperativeUserControlManagerSafelyStartExcludingOtherFrozenManagers())
            {
                yetFrozen.UnFreeze();
            }

            //now we need to set the correct y value for the frozen board because it may have been pushed down before this frame was executed
            YOrdinalAndVerticleOffset highestLocation = new YOrdinalAndVerticleOffset();

            //find highest non-frozen locations
            for (int i = 0; i < userControlManagers.Length; i++)
            {
                // The highest position comes only from managers that are not frozen, including one
                // unfrozen above in this same pass.
                if (userControlManagers[i].IsFrozen == false)
                {
                    highestLocation = YOrdinalAndVerticleOffset.GetHighestValue(highestLocation, userControlManagers[i].GetHighestYOrdinalAndVerticleOffset());
                }
            }

            //adjust unstarted managers
            for (int i = 0; i < userControlManagers.Length; i++)
            {
                // Every manager gets the value, including ones that are not frozen.
                userControlManagers[i].SetHighestNonFrozenVerticalPosition(highestLocation);
            }
        }
    }
}
