/*
 * Turns gamepad input from a chosen set of players into one-frame button presses and a wrapping
 * menu cursor. The caller runs Update once per frame and then reads the A, B, X and Y flags and
 * MenuIndex. A flag is true only on the frame a listed pad's button went from released to pressed.
 * The D-pad and the left stick's vertical axis move menuIndex by one per edge, and
 * EnsureCorrectIndex wraps it back into 0 to menuItemCount - 1. Update reads all four pads, but
 * pads not in the players list never set a flag or move the cursor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FractureHD
{
    public class PopMenuListener
    {
        public bool IsAPressed
        {
            get;
            private set;
        }
        public bool IsBPressed
        {
            get;
            private set;
        }
        public bool IsXPressed
        {
            get;
            private set;
        }
        public bool IsYPressed
        {
            get;
            private set;
        }
        public bool IsUpPressed
        {
            get;
            private set;
        }
        public bool IsDownPressed
        {
            get;
            private set;
        }
        public bool IsLeftPressed
        {
            get;
            private set;
        }
        public bool IsRightPressed
        {
            get;
            private set;
        }
        /// <summary>
        /// Pads whose edges count. A pad listed twice is checked twice, so one press would move
        /// menuIndex by two.
        /// </summary>
        private readonly List<PlayerIndex> players;

        /// <summary>
        /// Current and previous state per pad, kept separately so each edge compares the same pad
        /// across frames. Update refreshes all four, while SetPreviousStates refreshes only listed
        /// players.
        /// </summary>
        GamePadState currentStatePlayerOne;
        GamePadState currentStatePlayerTwo;
        GamePadState currentStatePlayerThree;
        GamePadState currentStatePlayerFour;

        GamePadState previousStatePlayerOne;
        GamePadState previousStatePlayerTwo;
        GamePadState previousStatePlayerThree;
        GamePadState previousStatePlayerFour;

        /// <summary>
        /// Cursor position. previousMenuIndex holds its value from the start of the latest Update,
        /// so a caller can compare the two to see whether the cursor moved this frame.
        /// </summary>
        int menuIndex;
        int previousMenuIndex;
        readonly int menuItemCount;

        public int PreviousMenuIndex
        {
            get { return previousMenuIndex; }
        }
        public int MenuIndex
        {
            get { return menuIndex; }
        }

        /// <summary>
        /// The starting menuIndex is taken as given and not wrapped until the first Update. Because
        /// of the initial state read, a button already held at construction does not count as a
        /// press.
        /// </summary>
        public PopMenuListener(List<PlayerIndex> players, int menuIndex, int menuItemCount)
        {
            this.menuIndex = menuIndex;
            this.menuItemCount = menuItemCount;
            this.players = players;
            SetPreviousStates();
        }
        /// <summary>
        /// Set all inputs equal to false
        /// </summary>
        private void ResetButtonStates()
        {
            this.IsAPressed = false;
            this.IsBPressed = false;
            this.IsXPressed = false;
            this.IsYPressed = false;
            this.IsUpPressed = false;
            this.IsDownPressed = false;
            this.IsLeftPressed = false;
            this.IsRightPressed = false;
        }

        /// <summary>
        /// Wraps by one menuItemCount each way: with 5 items, -1 becomes 4 and 5 becomes 0. Two
        /// listed players pressing Up together from 0 give -2, which becomes 3.
        /// </summary>
        private void EnsureCorrectIndex()
        {
            if (menuIndex < 0)
            {
                menuIndex = menuIndex + menuItemCount;
            }

            if (menuIndex >= menuItemCount)
            {
                menuIndex = menuIndex - menuItemCount;
            }
        }
        /// <summary>
        /// This method instantiates the previous states of the controllers. Should be used in class constructor
        /// </summary>
        private void SetPreviousStates()
        {
            // Overwrites the previous and current state of listed pads with a fresh read, so an
            // edge counts only if the state changed between this read and the next frame's read.
            foreach (PlayerIndex player in players)
            {
                switch (player)
                {
                    case PlayerIndex.One:
                        previousStatePlayerOne = currentStatePlayerOne = GamePad.GetState(PlayerIndex.One);
                        break;
                    case PlayerIndex.Two:
                        previousStatePlayerTwo = currentStatePlayerTwo = GamePad.GetState(PlayerIndex.Two);
                        break;
                    case PlayerIndex.Three:
                        previousStatePlayerThree = currentStatePlayerThree = GamePad.GetState(PlayerIndex.Three);
                        break;
                    case PlayerIndex.Four:
                        previousStatePlayerFour = currentStatePlayerFour = GamePad.GetState(PlayerIndex.Four);
                        break;

                }
            }
        }

        public void Update()
        {
            //we always save the previous menu index. This is just a precaution
            this.previousMenuIndex = menuIndex;
            // A press lasts one frame.
            ResetButtonStates();
            // Shifts last frame's states into the previous slots before the fresh read, so each
            // comparison spans one Update.
            previousStatePlayerOne = currentStatePlayerOne;
            previousStatePlayerTwo = currentStatePlayerTwo;
            previousStatePlayerThree = currentStatePlayerThree;
            previousStatePlayerFour = currentStatePlayerFour;

            currentStatePlayerOne = GamePad.GetState(PlayerIndex.One);
            currentStatePlayerTwo = GamePad.GetState(PlayerIndex.Two);
            currentStatePlayerThree = GamePad.GetState(PlayerIndex.Three);
            currentStatePlayerFour = GamePad.GetState(PlayerIndex.Four);

            foreach (PlayerIndex player in players)
            {
                // These defaults stay in place only for a PlayerIndex outside the four cases. With
                // both states at their defaults, no comparison finds an edge.
                GamePadState current = new GamePadState();
                GamePadState previous = new GamePadState();

                switch (player)
                {
                    case PlayerIndex.One:
                        current = currentStatePlayerOne;
                        previous = previousStatePlayerOne;
                        break;
                    case PlayerIndex.Two:
                        current = currentStatePlayerTwo;
                        previous = previousStatePlayerTwo;
                        break;
                    case PlayerIndex.Three:
                        current = currentStatePlayerThree;
                        previous = previousStatePlayerThree;
                        break;
                    case PlayerIndex.Four:
                        current = currentStatePlayerFour;
                        previous = previousStatePlayerFour;
                        break;
                }

                if (previous.Buttons.A == ButtonState.Released && current.Buttons.A == ButtonState.Pressed)
                {
                    IsAPressed = true;
                }
                if (previous.Buttons.B == ButtonState.Released && current.Buttons.B == ButtonState.Pressed)
                {
                    IsBPressed = true;
                }
                if (previous.Buttons.X == ButtonState.Released && current.Buttons.X == ButtonState.Pressed)
                {
                    IsXPressed = true;
                }
                if (previous.Buttons.Y == ButtonState.Released && current.Buttons.Y == ButtonState.Pressed)
                {
                    IsYPressed = true;
                }
                if (current.DPad.Up == ButtonState.Pressed && previous.DPad.Up == ButtonState.Released)
                {
                    menuIndex--;
                }
                if (previous.DPad.Down == ButtonState.Released && current.DPad.Down == ButtonState.Pressed)
                {
                    menuIndex++;
                }
                // The stick counts only on the frame it crosses the 0.85 threshold. Pushed down
                // past -0.85 it moves like D-pad Down, and pushed up past 0.85 like D-pad Up.
                // Holding it there gives one move, not one per frame.
                if (current.ThumbSticks.Left.Y < -.85f && previous.ThumbSticks.Left.Y >= -.85f)
                {
                    menuIndex++;
                }
                if (current.ThumbSticks.Left.Y > .85f && previous.ThumbSticks.Left.Y <= .85f)
                {
                    menuIndex--;
                }



                
            }
            // Called after edge detection, so it sets the baseline for the next frame.
            SetPreviousStates();
            // Wrapping runs after every listed player has moved the cursor, so a net move of at
            // most one lap leaves MenuIndex in range when a caller reads it.
            EnsureCorrectIndex();
        }
        
    }
}
