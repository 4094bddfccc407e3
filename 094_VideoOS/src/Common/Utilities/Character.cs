namespace VideoOS.Common.Utilities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Character class.
    /// </summary>
    public class Character
    {
        /// <summary>
        /// Method to check if a specific string contains illegal characters. Those
        /// are the characters DEL (0x7F) plus all control codes 0x00-0x1F.
        /// </summary>
        /// <param name="text"></param>
        /// <returns>True if illegal characters found, false otherwise</returns>
        public static bool HasIllegalCharacters(string text)
        {
            // The list is rebuilt on every call: DEL plus 0x00-0x1F, 33 characters in all,
            // including tab, CR and LF. A null text throws from IndexOfAny.
            List<char> illegalChars = new List<char> { (char)0x7F };

            for (int loop = 0; loop <= 0x1F; loop++)
                illegalChars.Add((char)loop);

            if (text.IndexOfAny(illegalChars.ToArray()) >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
