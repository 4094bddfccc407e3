using System;
using System.IO;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Helper low-level class
    /// </summary>
    public static class BahurExtensions
    {
        /// <summary>
        /// Reads timeout from file 
        /// </summary>
        /// <param name="filePath">File to read from</param>
        /// <param name="defaultInS">Default value in case of reading error</param>
        /// <returns>Time in seconds</returns>
        public static double ReadTimeout(string filePath, double defaultInS)
        {
            double timeoutSec = defaultInS;
            // Any failure (missing file, empty or non-numeric first line) silently keeps the
            // default. FileShare.ReadWrite lets the file be read while another process has it open
            // for writing.
            try
            {
                using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var sr = new StreamReader(fs))
                {
                    // Only the first line is parsed, using the current culture's number format.
                    timeoutSec = Convert.ToDouble(sr.ReadLine());
                }
            }
            catch (Exception)
            {
            }
            return timeoutSec;
        }

    }
}
