/*
 * Static checks used to validate user-entered paths and the Windows version.
 */
using System;
using System.Text.RegularExpressions;

namespace VideoOS.Installer.Common.Utilities
{
    public static class CommonHelper
    {
        public static bool IsValidPath(string path)
        {
            // Accepts a drive or leading backslash followed by backslash-separated segments, e.g.
            // "C:\" or "C:\Program Files\App"; a trailing backslash as in "C:\App\" fails, as does
            // anything over 100 characters.
            if (string.IsNullOrEmpty(path) || 
                !Regex.IsMatch(path,
                              @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$"))
            {
                return false;
            }

            return path.Length <= 100;
        }

        public static bool IsValidSqlServerPath(string path)
        {
            // Needs at least two characters, the first a letter, digit or backslash, so "A" is
            // rejected while "SERVER\INSTANCE" passes.
            if (string.IsNullOrEmpty(path) ||
               !Regex.IsMatch(path,
                              @"^(([a-zA-Z0-9])|(\\))([^\\]([^/:*?<>""|]*))$"))
            {
                return false;
            }

            return path.Length <= 100;
        }


        public static bool IsWindows8Or2012OrBelow()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Version.Major <= 6 && os.Version.Minor <= 3)
                return true;

            return false;
        }
    }
}
