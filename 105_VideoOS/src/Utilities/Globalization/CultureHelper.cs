/*
 * Resolves culture names to CultureInfo objects and reads the header row of a comma-separated
 * file. Both public culture lookups go through one private method and differ only in whether a
 * miss yields null or the en-US culture held in the shared static field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace VideoOS.Utilities.Globalization
{
    public static class CultureHelper
    {

        public static CultureInfo DEFAULT_CULTUREINFO = new CultureInfo("en-US");

        public static CultureInfo GetCultureInfoByName(string name)
        {
            return GetCultureInfoByName(name, false);
        }

        public static CultureInfo GetCultureInfoOrDefaultByName(string name)
        {
            return GetCultureInfoByName(name, true);
        }

        /// <summary>
        /// A null or empty name skips the search. Any lookup failure except OutOfMemoryException is
        /// traced and counts as a miss.
        /// </summary>
        static CultureInfo GetCultureInfoByName(string name, bool orDefaultCultureInfo)
        {
            CultureInfo ci = null;

            if (!string.IsNullOrEmpty(name))
            {
                try
                {
                    // Compares trimmed names without regard to case, so " EN-us " finds en-US.
                    ci = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(e => string.Equals(e.Name.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
                }
                catch (OutOfMemoryException) { throw; }
                catch
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "No such culture name ({0}) exists", name));
                }
            }
            if (ci == null && orDefaultCultureInfo)
                ci = DEFAULT_CULTUREINFO;
            return ci;
        }

        public static string[] ReadCSV(string csvFileFullName)
        {
            var columns = new string[] { };

            if (!string.IsNullOrEmpty(csvFileFullName))
            {
                IEnumerable<string> lines = File.ReadLines(csvFileFullName, Encoding.ASCII);
                try
                {
                    // Only the first line is read and split on commas, so "Id, Name ,Size" gives
                    // Id, Name and Size. An empty file makes First throw, which is logged and
                    // leaves the empty array.
                    columns = lines.First().Split(',').Select(s => s.Trim()).ToArray();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    Trace.WriteLine("Failed to read CSV file! " + ex.Message);
                }
            }

            return columns;
        }
    }
}
