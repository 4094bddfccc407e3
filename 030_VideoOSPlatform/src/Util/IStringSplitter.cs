using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Interface for splitter implementation that can split string to list of string
    /// </summary>
    public interface IStringSplitter
    {
        /// <summary>
        /// Method should do the opposite of Split(). 
        /// </summary>
        /// <param name="enumerable">IEnumerable with strings that should be joined to one string</param>
        /// <param name="separators">Separators defined that they are used for joining</param>
        /// <returns>Joined string</returns>
        string JoinString(IEnumerable enumerable, char[] separators);

        /// <summary>
        /// Split string into collection of strings by separators
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="separators">Separators</param>
        /// <returns>IList collection of strings that was found in input string</returns>
        IList SplitString(string input, char[] separators);

        /// <summary>
        /// Escape string with separators
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="separators">Separators</param>
        /// <returns>New escaped string</returns>
        string Escape(string input, char[] separators);

        /// <summary>
        /// Unescape string with separators
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="separators">Separators</param>
        /// <returns>New unescaped string</returns>
        string Unescape(string input, char[] separators);
    }
}
