using System;
using VideoOS.Platform;

namespace VideoOS.MM025Utility
{
    public class ConfigReader
    {
        /// <summary>
        /// This holds only a file name, with no directory part.
        /// </summary>
        private static String m_SurvPro2FileName = "SurvPro2.ini";

    } // End of class ConfigReader
} // End of namespace VideoOS.MM025Utility
