/*
 * Tracks the current level's skin and fades out the previous one. When SetLevel sees a new level,
 * it starts a fade, recomputes the source rectangles for both the new and the old level, and
 * requests the matching named LED skin. Update then steps through a 61-entry playlist of white
 * tints whose alpha falls from 255 to 0. FadeColor reports the current tint, or full transparency
 * when no fade is running.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FractureHD.GamePlay.Skins
{
    public class SkinManager
    {
        private int currentLevel;

        #region "fade variables"
        private int previousLevel;
        private static readonly Color Transparent = new Color(255, 255, 255, 0);
        /// <summary>
        /// This list is static, so it is shared by all instances and rebuilt each time one is
        /// constructed.
        /// </summary>
        private static List<Color> fadePlaylist;
        private Color fadeColor = new Color(255, 255, 255, 0);
        private int fadePlayhead;
        public bool IsFadingSkin;

        public Rectangle SourceRectangeOne { get; private set; }

        public Rectangle SourceRectangeTwo { get; private set; }

        public Rectangle SourceRectangeThree { get; private set; }

        public Rectangle FadingSourceRectangeOne { get; private set; }

        public Rectangle FadingSourceRectangeTwo { get; private set; }

        public Rectangle FadingSourceRectangeThree { get; private set; }

        public Color FadeColor
        {
            get
            {
                return IsFadingSkin ? fadeColor : Transparent;
            }
        }

        #endregion

        public SkinManager()
        {
            fadePlaylist = GetSkinFadePlaylist();

            currentLevel = 1;
            previousLevel = 1;
            SetSourceRectangles();
        }

        public void Update()
        {
            if (IsFadingSkin)
            {
                fadePlayhead++;
                // After 60 updates the playhead reaches 61, the fade ends and the tint resets to
                // transparent.
                if (fadePlayhead >= fadePlaylist.Count)
                {
                    IsFadingSkin = false;
                    fadeColor = Transparent;
                    fadePlayhead = 0;
                    return;
                }
                
                fadeColor = fadePlaylist[fadePlayhead];
            }
        }

        public void SetLevel(int level)
        {
            currentLevel = level;

            if (currentLevel != previousLevel)
            {
                StartFade();
                // This runs before previousLevel is updated, so the fading rectangles describe the
                // old level and the plain rectangles describe the new one.
                SetSourceRectangles();

                LEDSkin.SkinManager.Instance.RequestSkin("Level"+level);
            }

            previousLevel = currentLevel;
        }

        private void StartFade()
        {
            IsFadingSkin = true;
            fadePlayhead = 0;
            fadeColor = fadePlaylist[0];
        }

        private void SetSourceRectangles()
        {
            const int NUMBER_OF_SKINS = 10;

            // Levels above 10 wrap around: level 13 becomes 3, giving x = 200. Each skin is a
            // 100-wide column holding three 86-high tiles at y 0, 86 and 172.
            int level = currentLevel;
            while (level > NUMBER_OF_SKINS) level -= NUMBER_OF_SKINS;

            SourceRectangeOne = new Rectangle((level - 1) * 200 / 2, 0, 100, 86);
            SourceRectangeTwo = new Rectangle((level - 1) * 200 / 2, 86, 100, 86);
            SourceRectangeThree = new Rectangle((level - 1) * 200 / 2, 172, 100, 86);

            level = previousLevel;
            while (level > NUMBER_OF_SKINS) level -= NUMBER_OF_SKINS;

            FadingSourceRectangeOne = new Rectangle((level - 1) * 200 / 2, 0, 100, 86);
            FadingSourceRectangeTwo = new Rectangle((level - 1) * 200 / 2, 86, 100, 86);
            FadingSourceRectangeThree = new Rectangle((level - 1) * 200 / 2, 172, 100, 86);
        }

        
        private List<Color> GetSkinFadePlaylist()
        {
            const int frames = 60;
            var playlist = new List<Color>();

            for (int i = 0; i <= frames; i++)
            {
                // Entry i has alpha 255 * (60 - i) / 60: 255 at i = 0, 127 at i = 30 (127.5
                // truncated), and 0 at i = 60.
                playlist.Add(new Color(255, 255, 255, (int)(byte)((255.0 / frames) * (frames - i))));
            }
            return playlist;
        }
    }
}
