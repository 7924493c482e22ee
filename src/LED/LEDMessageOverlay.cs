/*
 * Scrolls a text message right to left across a grid of LED lights by marking lights white for
 * text. SetMessage turns each character into an LED letter and places the text just past the right
 * edge. Each Update moves the text one column left on every third call and redraws it. Once the
 * end of the text passes the left edge, the overlay expires and Update does nothing until a new
 * message is set.
 */
using System.Collections.Generic;
using FractureHD.LED;
using FractureHD.BoolFonts;

namespace FractureHD.LED
{
    public class LEDMessageOverlay
    {
        private const int framesToWait = 3;
        private readonly List<LEDLetter> displayText;
        bool isExpired;
        int startingColumn;
        readonly LEDLight[,] LEDs;
        int waited;
        

        public LEDMessageOverlay(LEDLight[,] LEDs)
        {
            displayText = new List<LEDLetter>();
            this.LEDs = LEDs;
        }

        //resets the message being displayed
        public void SetMessage(string message)
        {
            startingColumn = LEDs.GetLength(0);

            displayText.Clear();
            isExpired = false;

            for(int i = 0; i < message.Length; i++)
            {
                // Characters the font has no letter for are dropped, not drawn as gaps.
                if (LEDFont.Instance.GetLetter(message.Substring(i, 1)) != null)
                {
                    displayText.Add(LEDFont.Instance.GetLetter(message.Substring(i, 1)));
                }
            }

        }

       

        public void Update()
        {
            if (isExpired)
            {
                return;
            }

            waited++;
            if (waited >= framesToWait)
            {
                startingColumn--;
                waited = 0;
            }

            int column = startingColumn;
            foreach (LEDLetter letter in displayText)
            {
                for (int i = 0; i < letter.Data.GetLength(0); i++)
                {
                    for (int j = 0; j < letter.Data.GetLength(1); j++)
                    {
                        int drawColumn = column + i;
                        // Columns right of the grid are skipped and negative ones are tested, so a
                        // partly visible letter draws only its on-screen part.
                        if (drawColumn >= LEDs.GetLength(0)) //have reached the right edge of the display
                        {
                            break;
                        }

                        if (letter.Data[i, j] && drawColumn >= 0)
                        {
                            // Letter rows are drawn two rows below the top of the grid.
                            LEDs[column + i, j + 2].DisplayWhiteForText = true;

                        }
                    }

                }
                // One blank column separates each letter from the next.
                column += letter.Data.GetLength(0) + 1;
            }

            if(column < 0)
            {
                isExpired = true;
            }
        }

    }
}
