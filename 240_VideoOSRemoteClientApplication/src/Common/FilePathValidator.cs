/*
 * Sanitises and checks user-entered paths in Windows form. Two converters rewrite a string into an
 * acceptable file name or path by replacing forbidden characters with underscores, suffixing
 * reserved device names and padding leading or trailing dots. Two predicates only test a path, and
 * a further helper replaces invalid characters with hyphens. The character and reserved-name lists
 * are built once by static field initialisers and read by ConvertToValidPath.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.RemoteClient.Application.Common
{
    internal static class FilePathValidator
    {
        //Characters not allowed by Windows file system
        //\/:*?"<>|
        private static char[] _invalidChars = GetInvalidChars();

        //Windows reserved directory names http://msdn.microsoft.com/en-us/library/windows/desktop/aa365247(v=vs.85).aspx
        private static List<string> _invalidDirectoryNames = GetInvalidDirecrotyNames();

        /// <summary>
        /// Segments starting or ending with this get an underscore on that side, so ".x." becomes
        /// "_.x._".
        /// </summary>
        private static string _invalidPrePorstChar = ".";

        private static char[] GetInvalidChars()
        {
            // Colon and backslash are not listed, so drive separators and directory separators
            // survive this replacement; the loop adds control characters 0 to 31.
            var result = new List<char> { '<', '>', '"', '/', '|', '?', '*' };
            for (var i = 0; i <= 31; i++)
            {
                result.Add((char)i);
            }
            return result.ToArray();
        }

        private static List<string> GetInvalidDirecrotyNames()
        {
            // Compared with each path segment upper-cased in the invariant culture; the loop adds
            // COM0 to COM9 and LPT0 to LPT9.
            var result = new List<string> { "CON", "PRN", "AUX", "NUL" };
            for (var i = 0; i < 10; i++)
            {
                result.Add(string.Format(CultureInfo.InvariantCulture, "COM{0}", i));
                result.Add(string.Format(CultureInfo.InvariantCulture, "LPT{0}", i));
            }
            return result;
        }

        internal static string ConvertToValidFileName(string path)
        {
            // Replace Windows reserved characters
            var result = Path.GetInvalidFileNameChars().Aggregate(path, (current, c) => current.Replace(c.ToString(), "_"));
            if (!string.IsNullOrWhiteSpace(result))
            {
                // Trimmed only when something other than whitespace is left, so " a:b. " becomes
                // "a_b".
                result = result.Trim(new[] { ' ', '.' });
            }
            return result;
        }

        internal static string ConvertToValidPath(string path, bool allowDirectories = true)
        {
            path = path.Trim();
            path = Environment.ExpandEnvironmentVariables(path);
            //Make sure that disk characters are followed by directory separator char
            var diskIndex = path.IndexOf(Path.VolumeSeparatorChar);
            // A colon at index 1 or 2 is taken as a drive separator, so "C:foo" becomes "C:\foo"
            // before splitting.
            if (diskIndex > 0 && diskIndex < 3)
            {
                var next = diskIndex + 1 < path.Length ? path.Substring(diskIndex + 1, 1) : string.Empty;
                if (next != Path.DirectorySeparatorChar.ToString())
                {
                    path = path.Insert(diskIndex + 1, Path.DirectorySeparatorChar.ToString());
                }
            }
            // Replace Windows reserved characters
            var result = _invalidChars.ToArray().Aggregate(path, (current, c) => current.Replace(c.ToString(), "_"));
            if (!allowDirectories)
            {
                // In single-name mode, separators and colons also become underscores, so the split
                // below yields one segment.
                result = result.Replace(Path.DirectorySeparatorChar, '_').Replace(Path.VolumeSeparatorChar, '_');
            }

            // Make sure that the path does not contain reserved directory names
            var split = result.Split(new[] { Path.DirectorySeparatorChar });

            // A rooted first segment such as "C:" gets its backslash back, because Split removed
            // it and Path.Combine("C:", "foo") would give "C:foo".
            if (split[0].Contains(Path.VolumeSeparatorChar))
            {
                if (Path.IsPathRooted(split[0]))
                {
                    split[0] += Path.DirectorySeparatorChar;
                }
                else
                {
                    //Some drive that was not declared e.g. "D" sould be "D:"
                    split[0] = split[0].Replace(":", "_");
                }
            }
            for (var i = 0; i < split.Length; i++)
            {
                // A reserved name such as "aux" becomes "aux_"; otherwise, a colon after the first
                // segment becomes an underscore, as in "C:\a:b" becoming "C:\a_b".
                if (_invalidDirectoryNames.Contains(split[i].ToUpper(CultureInfo.InvariantCulture)))
                {
                    split[i] = split[i] + "_";
                }
                else if (i > 0 && split[i].Contains(':'))
                {
                    split[i] = split[i].Replace(":", "_");
                }
                if (split[i].StartsWith(_invalidPrePorstChar, StringComparison.OrdinalIgnoreCase))
                {
                    split[i] = "_" + split[i];
                }
                if (split[i].EndsWith(_invalidPrePorstChar, StringComparison.OrdinalIgnoreCase))
                {
                    split[i] = split[i] + "_";
                }
            }
            var allowedPath = string.Empty;
            if (allowDirectories)
            {
                // Path.Combine skips empty segments, so the two leading empty segments of
                // \\server\share are restored as \\ here.
                if (split.Length > 1 && string.IsNullOrEmpty(split[0]) && string.IsNullOrEmpty(split[1]))
                {
                    allowedPath = @"\\";
                }
                allowedPath = allowedPath + Path.Combine(split);
                // Append backslash only if it is a directory
                if (!split.All(x => String.IsNullOrEmpty(x)) && String.IsNullOrEmpty(split[split.Length - 1]) && !allowedPath.EndsWith(@"\"))
                {
                    allowedPath += @"\";
                }
            }
            else
            {
                allowedPath = String.Concat(split);
            }
            return allowedPath;
        }

        internal static bool IsFilePathValid(string path)
        {
            //Only allow disk path format
            var regex = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$";
            Regex regEx = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return regEx.IsMatch(path);
        }

        internal static bool IsRelativeFilePathValid(string path)
        {
            // Every fragment must be non-blank and free of invalid file-name characters, so "a\b"
            // passes while "", "\a" and a doubled backslash fail.
            var fragments = (path).Split('\\');
            var regex = Path.GetInvalidFileNameChars();
            foreach (var fragment in fragments)
            {
                if (string.IsNullOrWhiteSpace(fragment))
                {
                    return false;
                }
                if (fragment.IndexOfAny(regex) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        internal static string ReplaceInvalidChars(string input)
        {
            var output = input;
            // Invalid path characters and then invalid file-name characters all become '-', unlike
            // the '_' used by the converters.
            foreach (var invalidChar in Path.GetInvalidPathChars())
            {
                output = output.Replace(invalidChar, '-');
            }

            foreach (var invalidChar in Path.GetInvalidFileNameChars())
            {
                output = output.Replace(invalidChar, '-');
            }
            return output;
        }
    }
}
