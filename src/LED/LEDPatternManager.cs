/*
 * Keeps three LED patterns running at once over a shared grid of lights, each chosen at random
 * from a list of allowed pattern kinds. Update advances all three and replaces any that have
 * expired with a fresh random pattern. When the skin name differs from the one last seen, Update
 * takes that skin's pattern list and rebuilds all three. Each new pattern gets the current skin's
 * LED setting and a random start delay within the configured bounds.
 */
using System;
using System.Collections.Generic;
using FractureHD.LED.Patterns;
using FractureHD.LEDSkin;

namespace FractureHD.LED
{
    public class LEDPatternManager
    {
        /// <summary>
        /// Static, so every manager draws from one generator.
        /// </summary>
        private static readonly Random random = new Random();

        private readonly LEDLight[,] LEDs;

        private int maximumPatternDelay = 3;
        private int minimumPatternDelay = 0;

        private IPattern currentPattern;
        private IPattern currentPattern2;
        private IPattern currentPattern3;

        /// <summary>
        /// Holds the constructor's list only until the first Update sees a skin name that differs
        /// from previousSkin. previousSkin starts null, so any non-null skin name replaces this
        /// list on that first frame.
        /// </summary>
        private List<PatternEnum> availablePatterns;

        string currentSkin;
        string previousSkin;

        public LEDPatternManager(LEDLight[,] LEDs)
        {
            this.LEDs = LEDs;
                    
            availablePatterns = new List<PatternEnum>() { 
                PatternEnum.ArrowWipeNorthToSouth,
                PatternEnum.ArrowWipeSouthToNorth,
                PatternEnum.CrossWipeHorizontal,
                PatternEnum.CrossWipeVerticle,
                PatternEnum.WipeEastToWest,
                PatternEnum.WipeEastToWestSkipOne,
                PatternEnum.WipeNorthEastToSouthWest,
                PatternEnum.WipeNorthToSouth,
                PatternEnum.WipeNorthToSouthSkipOne,
                PatternEnum.WipeNorthWestToSouthEast,
                PatternEnum.WipeSouthToNorth,
                PatternEnum.WipeSouthToNorthSkipOne,
                PatternEnum.WipeWestToEast,
                PatternEnum.WipeWestToEastSkipOne,
                PatternEnum.ZoomToCenter
            };

            currentPattern = RandomPattern();
            currentPattern2 = RandomPattern();
            currentPattern3 = RandomPattern();
        }

        public void Update()
        {
            // Patterns advance before the expiry checks, so a replacement first updates on the
            // following frame.
            currentPattern.Update();
            currentPattern2.Update();
            currentPattern3.Update();

            if (currentPattern.IsExpired == true)
            {
                currentPattern = RandomPattern();
            }
            if (currentPattern2.IsExpired == true)
            {
                currentPattern2 = RandomPattern();
            }
            if (currentPattern3.IsExpired == true)
            {
                currentPattern3 = RandomPattern();
            }

            currentSkin = SkinManager.Instance.CurrentSkinName;

            // A skin change discards all three patterns, expired or not, so the new skin's list
            // and LED setting take effect at once.
            if (currentSkin != previousSkin)
            {
                availablePatterns = SkinManager.Instance.GetAvailablePatterns();
                RefreshPatterns();

                previousSkin = SkinManager.Instance.CurrentSkinName;
            }
        }

        public void RefreshPatterns()
        {
            currentPattern = RandomPattern();
            currentPattern2 = RandomPattern();
            currentPattern3 = RandomPattern();
        }

        /// <summary>
        /// Stores the caller's list itself and leaves running patterns alone. It only affects later
        /// picks and is replaced again on the next skin change.
        /// </summary>
        public void LimitPatternsTo(List<PatternEnum> availablePatterns)
        {
            this.availablePatterns = availablePatterns;
        }
        
        /// <summary>
        /// Affects only patterns created afterwards. minimumDelay must not exceed maximumDelay + 1,
        /// or Random.Next throws.
        /// </summary>
        public void SetPatternDelayBoundries(int minimumDelay, int maximumDelay)
        {
            minimumPatternDelay = minimumDelay;
            maximumPatternDelay = maximumDelay;
        }

        /// <summary>
        /// Picks uniformly among availablePatterns. Random.Next excludes its upper bound, so a list
        /// of 15 yields indices 0 to 14, and an empty list makes the indexing throw.
        /// </summary>
        private IPattern RandomPattern()
        {
            int maxRange = availablePatterns.Count;
            int patternIndex = random.Next(0, maxRange);

            PatternEnum pEnum = availablePatterns[patternIndex];

            LEDSetting LEDSetting = SkinManager.Instance.GetLEDSetting();

            // The + 1 makes the maximum reachable, so bounds 0 and 3 give delays 0, 1, 2 or 3.
            int nextPatternDelay = random.Next(minimumPatternDelay, maximumPatternDelay + 1);

            // Only the kinds listed here produce a pattern; any other value returns null, which
            // Update cannot advance. Every allowed list must therefore hold only these kinds.
            switch (pEnum)
            {
                // ArrowWipeEastToWest and ArrowWipeWestToEast are handled here but are absent from
                // the constructor's list, so they appear only through a skin's list or
                // LimitPatternsTo.
                case PatternEnum.ArrowWipeEastToWest:
                    return new ArrowWipeEastToWest(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.ArrowWipeNorthToSouth:
                    return new ArrowWipeNorthToSouth(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.ArrowWipeSouthToNorth:
                    return new ArrowWipeSouthToNorth(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.ArrowWipeWestToEast:
                    return new ArrowWipeWestToEast(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.CrossWipeHorizontal:
                    return new CrossWipeHorizontal(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.CrossWipeVerticle:
                    return new CrossWipeVerticle(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeEastToWest:
                    return new WipeEastToWest(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeEastToWestSkipOne:
                    return new WipeEastToWestSkipOne(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeNorthEastToSouthWest:
                    return new WipeNorthEastToSouthWest(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeNorthToSouth:
                    return new WipeNorthToSouth(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeNorthToSouthSkipOne:
                    return new WipeNorthToSouthSkipOne(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeNorthWestToSouthEast:
                    return new WipeNorthWestToSouthEast(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeSouthToNorth:
                    return new WipeSouthToNorth(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeSouthToNorthSkipOne:
                    return new WipeSouthToNorthSkipOne(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeWestToEast:
                    return new WipeWestToEast(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.WipeWestToEastSkipOne:
                    return new WipeWestToEastSkipOne(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                case PatternEnum.ZoomToCenter:
                    return new ZoomToCenter(LEDSetting.MicroPatterns, LEDs, nextPatternDelay, LEDSetting.LEDSpan, LEDSetting.Shape);
                default:
                    return null;
            }
        }        
    }
}
