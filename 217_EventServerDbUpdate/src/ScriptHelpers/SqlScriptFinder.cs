/*
 * Lists every .sql file under a folder and its subfolders. Each file is paired with its path
 * relative to that folder and a version read from the first three dot-separated numbers of its
 * name. The list is returned sorted by that version in ascending order.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace EventServerDbUpdate.ScriptHelpers
{
    public class SqlScriptFinder : ISqlScriptFinder
    {
        /// <summary>
        /// "2.10.0.AddTable.sql" gives groups "2", "10", "0". Because \d* also matches nothing, a
        /// name like "..x.sql" matches with empty groups.
        /// </summary>
        static Regex _versionExpression = new Regex(@"^(\d*)\.(\d*)\.(\d*)\.(.*)");

        public IEnumerable<Tuple<string, System.Version>> FindSQLResources(string dir)
        {
            var searchDirectory = new DirectoryInfo(dir);

            var sqlFilesInDirectory =
                Directory.EnumerateFiles(dir, "*.sql", SearchOption.AllDirectories);

            var versionFileMatch =
                 sqlFilesInDirectory.Select(fn =>
                 {
                     System.Version version;

                     TryParseVersion(Path.GetFileName(fn), out version);

                     // Removes the folder prefix and one separator, e.g. folder C:\s\Common and
                     // file C:\s\Common\1.0.0.A.sql give "1.0.0.A.sql".
                     return new Tuple<string, System.Version>(fn.Remove(0, searchDirectory.ToString().Length + 1), version);
                 });

            // Make sure that we are doing this in order of version.
            return versionFileMatch.OrderBy(fn => fn.Item2);
        }

        /// <summary>
        /// Builds "a.b.c" from the groups, using the invariant culture, and parses it. Names that
        /// don't match return false with 0.0.1. A match whose numbers don't parse returns false,
        /// and Version.TryParse leaves the version null.
        /// </summary>
        public bool TryParseVersion(string x, out System.Version version)
        {
            var match = _versionExpression.Match(x);
            if (match.Success)
            {
                var versionString = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}",
                    match.Groups[1].Value,
                    match.Groups[2].Value,
                    match.Groups[3].Value);

                return System.Version.TryParse(versionString, out version);
            }

            version = new System.Version(0, 0, 1);
            return false;
        }
    }
}
