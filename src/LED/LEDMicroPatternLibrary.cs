/*
 * Hands out LED micro patterns for the wipe patterns to cycle through, from one shared, lazily
 * created instance. Creating the instance starts a background thread that builds 21 patterns: a
 * base, a dark and a light shade for each of seven colors, all with span 40 and black as the
 * second color. Until that thread sets isLoaded, every request gets DefaultPattern instead, so
 * callers never block. LockBaseColor or SetRandomBaseColor narrows later picks to one color
 * family. Without a lock, picks range over the seven base shades. GetRandomMicroPatternList
 * bundles one to three picks for a caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace FractureHD.LED
{
    public class LEDMicroPatternLibrary
    {
        /// <summary>
        /// Lock object for the second null check in Instance, so two threads racing on the first
        /// read construct only one library.
        /// </summary>
        static readonly object syncRoot = new object();
        /// <summary>
        /// Volatile, so a thread reading it outside the lock gets the reference only as written
        /// after construction.
        /// </summary>
        static volatile LEDMicroPatternLibrary instance;
        /// <summary>
        /// One Random shared by every instance method; it drives the base color pick, the list
        /// length and each pattern pick.
        /// </summary>
        static readonly Random random = new Random();

        /// <summary>
        /// The declared order matters: SetRandomBaseColor casts 0 to 6 to this enum, so 0 is Red
        /// and 6 is Violet.
        /// </summary>
        public enum BaseColor
        {
            Red,
            Orange,
            Yellow,
            Green,
            Cyan,
            Blue,
            Violet,
        }

        /// <summary>
        /// Set only by LockBaseColor. Nothing in this class sets it back to false, so after the
        /// first lock every loaded pick stays within one color family.
        /// </summary>
        private bool isColorLocked = false;
        /// <summary>
        /// Read by GetRandomMicroPattern only while isColorLocked is true; LockedColor reads Blue
        /// before any lock.
        /// </summary>
        private BaseColor lockedColor = BaseColor.Blue;
        public BaseColor LockedColor
        {
            get { return lockedColor; }
        }

        //The default pattern is what we return if the micro patterns are not loaded yet. This way
        //callers never have to wait for the loading thread to finish.
        private readonly LEDMicroPattern DefaultPattern = 
            LEDMicroPattern.Build(40, new Color(0, 0, 255), Color.Black);
        
        #region LED MicroPatterns
        #region Red
        /// <summary>
        /// Each color family has three fields built by CreateMicroPatternLibrary: the base shade, a
        /// darker one and a lighter one. They stay null until the loading thread reaches them,
        /// which is why GetRandomMicroPattern reads none of them before isLoaded is true.
        /// </summary>
        LEDMicroPattern Red;
        LEDMicroPattern RedDark;
        LEDMicroPattern RedLight;
        #endregion
        #region Orange
        LEDMicroPattern Orange;
        LEDMicroPattern OrangeDark;
        LEDMicroPattern OrangeLight;
        #endregion
        #region Yellow
        LEDMicroPattern Yellow;
        LEDMicroPattern YellowDark;
        LEDMicroPattern YellowLight;
        #endregion
        #region Green
        LEDMicroPattern Green;
        LEDMicroPattern GreenDark;
        LEDMicroPattern GreenLight;
        #endregion
        #region Cyan
        LEDMicroPattern Cyan;
        LEDMicroPattern CyanDark;
        LEDMicroPattern CyanLight;
        #endregion
        #region Blue
        LEDMicroPattern Blue;
        LEDMicroPattern BlueDark;
        LEDMicroPattern BlueLight;
        #endregion
        #region Violet
        LEDMicroPattern Violet;
        LEDMicroPattern VioletDark;
        LEDMicroPattern VioletLight;
        #endregion
        #endregion

        /// <summary>
        /// Written last by the loading thread and read by GetRandomMicroPattern on any thread;
        /// false means fall back to DefaultPattern.
        /// </summary>
        private volatile bool isLoaded = false;
        private LEDMicroPatternLibrary()
        {
            // The constructor returns at once and the patterns are built on the new thread, so
            // requests made soon after the first read of Instance may get DefaultPattern.
            new Thread(this.CreateMicroPatternLibrary).Start();
        }

        /// <summary>
        /// This is the thread-safe instance of the LEDMicroPatternLibrary. 
        /// </summary>
        public static LEDMicroPatternLibrary Instance
        {
            get
            {
                // The outer check skips the lock on every read after creation. The inner one,
                // inside the lock, stops a thread that waited on the lock from building a second
                // library.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new LEDMicroPatternLibrary();
                    }
                }

                return instance;
            }
        }

        private void CreateMicroPatternLibrary()
        {
            // Runs on the thread started by the constructor, so the affinity call applies only to
            // this loading thread.
            Thread.CurrentThread.SetProcessorAffinity(3);

            #region LEDMicroPatterns
            #region Red
            // The base shades of Red, Green and Blue are the pure channels. Blue is built with
            // exactly the same arguments as DefaultPattern, so the fallback looks like a plain
            // Blue pick.
            Red = LEDMicroPattern.Build(40, new Color(255, 0, 0), Color.Black);
            RedDark = LEDMicroPattern.Build(40, new Color(107, 14, 14), Color.Black);
            RedLight = LEDMicroPattern.Build(40, new Color(255, 92, 92), Color.Black);
            #endregion
            #region Orange
            Orange = LEDMicroPattern.Build(40, new Color(255, 108, 0), Color.Black);
            OrangeDark = LEDMicroPattern.Build(40, new Color(158, 77, 18), Color.Black);
            OrangeLight = LEDMicroPattern.Build(40, new Color(247, 172, 117), Color.Black);
            #endregion
            #region Yellow
            Yellow = LEDMicroPattern.Build(40, new Color(255, 204, 0), Color.Black);
            YellowDark = LEDMicroPattern.Build(40, new Color(133, 122, 0), Color.Black);
            YellowLight = LEDMicroPattern.Build(40, new Color(255, 243, 113), Color.Black);
            #endregion
            #region Green
            Green = LEDMicroPattern.Build(40, new Color(0, 255, 0), Color.Black);
            GreenDark = LEDMicroPattern.Build(40, new Color(23, 123, 23), Color.Black);
            GreenLight = LEDMicroPattern.Build(40, new Color(144, 220, 144), Color.Black);
            #endregion
            #region Cyan
            Cyan = LEDMicroPattern.Build(40, new Color(3, 240, 255), Color.Black);
            CyanDark = LEDMicroPattern.Build(40, new Color(95, 155, 159), Color.Black);
            CyanLight = LEDMicroPattern.Build(40, new Color(184, 251, 255), Color.Black);
            #endregion
            #region Blue
            Blue = LEDMicroPattern.Build(40, new Color(0, 0, 255), Color.Black);
            BlueDark = LEDMicroPattern.Build(40, new Color(13, 33, 107), Color.Black);
            BlueLight = LEDMicroPattern.Build(40, new Color(116, 168, 232), Color.Black);
            #endregion
            #region Violet
            Violet = LEDMicroPattern.Build(40, new Color(252, 0, 255), Color.Black);
            VioletDark = LEDMicroPattern.Build(40, new Color(104, 19, 105), Color.Black);
            VioletLight = LEDMicroPattern.Build(40, new Color(239, 152, 240), Color.Black);
            #endregion
            #endregion
            // Set last, so a reader that sees true also sees all 21 patterns built; isLoaded is
            // volatile, so that order holds on every processor.
            isLoaded = true;
        }

        /// <summary>
        /// Takes effect on the next pick; calling it again switches the family, and isColorLocked
        /// stays true.
        /// </summary>
        public void LockBaseColor(BaseColor baseColor)
        {
            isColorLocked = true;
            lockedColor = baseColor;
        }
        public void SetRandomBaseColor()
        {
            // Next(0, 7) returns 0 to 6, one value per BaseColor member, each with chance 1/7; for
            // example, 3 locks Green.
            int color = random.Next(0, 7);
            LockBaseColor((BaseColor)color);
        }
        /// <summary>
        /// This will create and return a list of microPatterns from all available. Use this
        /// to reduce the generation of random microPattens to try to get some variety out
        /// of the color scheme visible on screen.
        /// </summary>
        public List<LEDMicroPattern> GetRandomMicroPatternList()
        {
            List<LEDMicroPattern> list = new List<LEDMicroPattern>();
            // Next(1, 4) returns 1, 2 or 3, so the list is never empty and holds at most three
            // patterns. The picks are independent, so a list can repeat a pattern.
            for (int i = random.Next(1, 4); i > 0; i--)
            {
                list.Add(GetRandomMicroPattern());
            }
            return list;
        }
        /// <summary>
        /// We randomly pick one of the loaded micro patterns here. When a base color is locked,
        /// its base, dark and light variations are equally likely; otherwise only the base
        /// colors are used, each with the same chance.
        /// </summary>
        private LEDMicroPattern GetRandomMicroPattern()
        {
            // Before loading ends, every call returns DefaultPattern, whether or not a color is
            // locked.
            if (!isLoaded)
                return DefaultPattern;
            if (isColorLocked)
            {
                // Next(0, 3) gives 0, 1 or 2: 0 picks the base shade, 1 the dark one and 2 the
                // light one, each with chance 1/3.
                int lightCellChance = random.Next(0, 3);
                switch (lockedColor)
                {
                    case BaseColor.Blue:
                        if (lightCellChance == 0)
                            return Blue;
                        if (lightCellChance == 1)
                            return BlueDark;
                        else return BlueLight;
                    case BaseColor.Cyan:
                        if (lightCellChance == 0)
                            return Cyan;
                        if (lightCellChance == 1)
                            return CyanDark;
                        else return CyanLight;
                    case BaseColor.Green:
                        if (lightCellChance == 0)
                            return Green;
                        if (lightCellChance == 1)
                            return GreenDark;
                        else return GreenLight;
                    case BaseColor.Orange:
                        if (lightCellChance == 0)
                            return Orange;
                        if (lightCellChance == 1)
                            return OrangeDark;
                        else return OrangeLight;
                    case BaseColor.Red:
                        if (lightCellChance == 0)
                            return Red;
                        if (lightCellChance == 1)
                            return RedDark;
                        else return RedLight;
                    case BaseColor.Violet:
                        if (lightCellChance == 0)
                            return Violet;
                        if (lightCellChance == 1)
                            return VioletDark;
                        else return VioletLight;
                    case BaseColor.Yellow:
                        if (lightCellChance == 0)
                            return Yellow;
                        if (lightCellChance == 1)
                            return YellowDark;
                        else return YellowLight;
                    // Reached only for a BaseColor value outside the seven named members, such as
                    // one cast from an out-of-range int. It falls through to the DefaultPattern
                    // return at the end.
                    default:
                        break;
                }
            }
            else
            {
                // Next(0, 21) gives 0 to 20. Each run of three consecutive values maps to one base
                // shade in enum order, so 7 returns Yellow and 20 returns Violet.
                int color = random.Next(0, 21);
                switch (color)
                {
                    //Each base color has a 3/21 chance.
                    //We get a nice highlighting effect when we use only the
                    //base color for our microPattern
                    #region
                    case 0:
                        return Red;
                    case 1:
                        return Red;
                    case 2:
                        return Red;
                    case 3:
                        return Orange;
                    case 4:
                        return Orange;
                    case 5:
                        return Orange;
                    case 6:
                        return Yellow;
                    case 7:
                        return Yellow;
                    case 8:
                        return Yellow;
                    case 9:
                        return Green;
                    case 10:
                        return Green;
                    case 11:
                        return Green;
                    case 12:
                        return Cyan;
                    case 13:
                        return Cyan;
                    case 14:
                        return Cyan;
                    case 15:
                        return Blue;
                    case 16:
                        return Blue;
                    case 17:
                        return Blue;
                    case 18:
                        return Violet;
                    case 19:
                        return Violet;
                    case 20:
                        return Violet;
                    default:
                        break;
                    #endregion
                }
            }
            // Reached when the locked switch meets a value outside the enum; the unlocked switch
            // covers all 21 values Next can return.
            return DefaultPattern;
        }
    }
}
