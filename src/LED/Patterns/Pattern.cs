/*
 * Base for LED animation patterns: it holds the light grid, frame delay, span and shape, plus a
 * list of micro patterns that subclasses step through with NextMicroPattern and read with
 * GetMicroPattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FractureHD.LED.Patterns
{
    public abstract class Pattern : IPattern
    {
        protected List<LEDMicroPattern> microPatterns;
        private int microPatternPlayhead = 0;
        protected LEDLight[,] LEDs;
        protected int framesToWait;
        protected int waited;
        protected LEDShape Shape;

        public abstract void Update();
        public bool IsExpired { get; protected set; }
        protected int LEDSpan = 1;

        public Pattern(List<LEDMicroPattern> microPatterns, LEDLight[,] LEDs, int framesToWait, int LEDSpan, LEDShape Shape)
        {
            this.microPatterns = microPatterns;
            this.LEDs = LEDs;
            this.framesToWait = framesToWait;
            this.LEDSpan = LEDSpan;
            this.Shape = Shape;
            IsExpired = false;
         
        }

        protected void NextMicroPattern()
        {
            // Wraps to the start after the last entry, so with 3 entries the playhead runs 0, 1,
            // 2, 0.
            microPatternPlayhead++;
            if(microPatternPlayhead >= microPatterns.Count)
            {
                microPatternPlayhead = 0;
            }
        }

        protected LEDMicroPattern GetMicroPattern
        {
            get
            {
                // Needs a non-empty list; an empty one makes this index out of range.
                return microPatterns[microPatternPlayhead];
            }
            
        }

    }
}
