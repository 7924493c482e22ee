/*
 * Polls gamepads One to Four each time a query method is called and reports menu input. Right and
 * left come from the left thumbstick going past 0.85 either way or from the D-pad, and selection
 * comes from the A button. Pads are checked in order from One to Four and the first match wins. No
 * state is kept between calls, so a held stick or button returns true on every call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FractureHD.FlowMenu.InputControl
{
    public class InputMonitor
    {
       
        /// <summary>
        /// Does nothing; every pad read happens inside the query methods.
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// True when a pad's left stick X is above 0.85 or its D-pad right is pressed; for example
        /// 0.9 counts and exactly 0.85 does not.
        /// </summary>
        public bool GetNextItem()
        {


            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            if (pad1.ThumbSticks.Left.X > .85f || pad1.DPad.Right == ButtonState.Pressed)
            {



                return true;
            }



            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            if (pad2.ThumbSticks.Left.X > .85f || pad2.DPad.Right == ButtonState.Pressed)
            {


                return true;
            }

            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            if (pad3.ThumbSticks.Left.X > .85f || pad3.DPad.Right == ButtonState.Pressed)
            {


                return true;

            }

            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);
            if (pad4.ThumbSticks.Left.X > .85f || pad4.DPad.Right == ButtonState.Pressed)
            {


                return true;
            }





            return false;


        }

        /// <summary>
        /// Mirrors GetNextItem: the stick X must be below -0.85, or D-pad left must be pressed.
        /// </summary>
        public bool GetPreviousItem()
        {

            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            if (pad1.ThumbSticks.Left.X < -.85f || pad1.DPad.Left == ButtonState.Pressed)
            {



                return true;
            }



            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            if (pad2.ThumbSticks.Left.X < -.85f || pad2.DPad.Left == ButtonState.Pressed)
            {


                return true;
            }

            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            if (pad3.ThumbSticks.Left.X < -.85f || pad3.DPad.Left == ButtonState.Pressed)
            {


                return true;

            }

            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);
            if (pad4.ThumbSticks.Left.X < -.85f || pad4.DPad.Left == ButtonState.Pressed)
            {


                return true;
            }





            return false;
        }

        /// <summary>
        /// Reports the first pad, from One to Four, that has A pressed.
        /// </summary>
        public bool IsSelected(out PlayerIndex playerIndex)
        {


            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            if (pad1.Buttons.A == ButtonState.Pressed)
            {
                playerIndex = PlayerIndex.One;
                return true;
            }



            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            if (pad2.Buttons.A == ButtonState.Pressed)
            {

                playerIndex = PlayerIndex.Two;
                return true;
            }

            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            if (pad3.Buttons.A == ButtonState.Pressed)
            {


                playerIndex = PlayerIndex.Three;
                return true;

            }

            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);
            if (pad4.Buttons.A == ButtonState.Pressed)
            {



                playerIndex = PlayerIndex.Four;
                return true;
            }

            // An out parameter must be set on every path, so One is written even when no pad
            // matched; callers must check the return value first.
            playerIndex = PlayerIndex.One;


            return false;


        }

    }
}
