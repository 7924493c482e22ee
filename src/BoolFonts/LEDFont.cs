/*
 * Keeps one shared, lazily built table of dot-matrix glyphs keyed by uppercase character strings.
 * The first read of Instance creates the object under a lock, and its constructor fills the table
 * through LoadData, so a caller never gets an instance with an empty table. GetLetter upper-cases
 * its argument before the lookup.
 */
using System.Collections.Generic;

namespace FractureHD.BoolFonts
{
    public class LEDFont
    {
        /// <summary>
        /// Marked volatile so the unlocked null test in Instance sees a fully constructed object
        /// once another thread has stored it.
        /// </summary>
        private static volatile LEDFont instance;
        private static readonly object syncRoot = new object();

        private Dictionary<string, LEDLetter> letters;

        private LEDFont()
        {
            LoadData();
        }

        public static LEDFont Instance
        {
            get
            {
                // Double-checked locking: the outer test keeps every read after creation
                // lock-free, and the inner test stops a thread that waited on the lock from
                // building a second instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new LEDFont();
                    }
                }

                return instance;
            }
        }

        public LEDLetter GetLetter(string letter)
        {
            // Keys are stored in uppercase, so "a" finds "A". A character with no glyph makes the
            // dictionary indexer throw KeyNotFoundException rather than return null, and a null
            // argument fails on ToUpper.
            if (letters != null)
                return letters[letter.ToUpper()];
            return null;
        }

        /// <summary>
        /// The letters of the messages the game shows ("Level Up!", "All Clear!"), seven lights
        /// high; '#' is lit.
        /// </summary>
        private void LoadData()
        {
            letters = new Dictionary<string, LEDLetter>();
            AddLetter("A", ".###.", "#...#", "#...#", "#####", "#...#", "#...#", "#...#");
            AddLetter("C", ".####", "#....", "#....", "#....", "#....", "#....", ".####");
            AddLetter("E", "#####", "#....", "#....", "####.", "#....", "#....", "#####");
            AddLetter("L", "#....", "#....", "#....", "#....", "#....", "#....", "#####");
            AddLetter("P", "####.", "#...#", "#...#", "####.", "#....", "#....", "#....");
            AddLetter("R", "####.", "#...#", "#...#", "####.", "#.#..", "#..#.", "#...#");
            AddLetter("U", "#...#", "#...#", "#...#", "#...#", "#...#", "#...#", ".###.");
            AddLetter("V", "#...#", "#...#", "#...#", "#...#", "#...#", ".#.#.", "..#..");
            // Glyph widths differ: "!" is one column, the space three, the others five; within
            // each glyph every row has the same length.
            AddLetter("!", "#", "#", "#", "#", "#", ".", "#");
            AddLetter(" ", "...", "...", "...", "...", "...", "...", "...");
        }

        private void AddLetter(string letter, params string[] rows)
        {
            // Dictionary.Add throws on a repeated key, so each character can be registered only
            // once.
            letters.Add(letter, new LEDLetter(letter, rows));
        }
    }
}
