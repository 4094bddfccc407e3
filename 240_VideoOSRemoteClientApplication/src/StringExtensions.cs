using System.IO;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Text helpers of the client (found from every namespace below this one).
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Every character that is invalid in a path or a file name becomes '-', as the log viewer (066) names its
        /// export folders from the date and time; valid characters are left unchanged.
        /// </summary>
        public static string ReplaceInvalidChars(this string input)
        {
            string result = input;

            foreach (char c in Path.GetInvalidPathChars())
            {
                result = result.Replace(c, '-');
            }

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                result = result.Replace(c, '-');
            }

            return result;
        }
    }
}
