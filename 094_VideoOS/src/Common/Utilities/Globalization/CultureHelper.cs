/*
 * Looks up cultures by name, with an optional fallback to a fixed en-US culture, and reads a
 * comma-separated file into one flat array of fields. Errors other than OutOfMemoryException are
 * written to Trace and swallowed rather than thrown.
 */
namespace VideoOS.Common.Utilities.Globalization
{
    using System.Globalization;
    using System.Linq;
    using System;
    using System.Diagnostics;
    using Microsoft.VisualBasic.FileIO;
    using System.Collections.Generic;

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
        /// Compares the trimmed, lower-cased name with every culture the system reports, so " EN-us
        /// " finds en-US. A null, empty or unmatched name gives null, or DEFAULT_CULTUREINFO when
        /// orDefaultCultureInfo is true.
        /// </summary>
        private static CultureInfo GetCultureInfoByName(string name, bool orDefaultCultureInfo)
        {
            CultureInfo cultureInfo = null;
            if (!string.IsNullOrEmpty(name))
            {
                try
                {                    
                    CultureInfo[] ci = CultureInfo.GetCultures(CultureTypes.AllCultures);
                    cultureInfo = ci.FirstOrDefault(e => e.Name.ToLower().Trim() == name.ToLower().Trim());
                }
                catch (OutOfMemoryException) { throw; }
                catch
                {
                    Trace.WriteLine(string.Format("No such culture name ({0}) exists", name));
                }
            }

            if (cultureInfo == null)
            {
                if (orDefaultCultureInfo)
                {
                    cultureInfo = DEFAULT_CULTUREINFO;
                }
            }

            return cultureInfo;
        }

        /// <summary>
        /// Reads the file as ASCII and appends every field of every row to one list, so rows "a,b"
        /// and "c" give {"a","b","c"}. A null or empty path returns an empty array.
        /// </summary>
        public static string[] ReadCSV(string csvFileFullName)
        {
            List<string> items = new List<string>();

            if (!string.IsNullOrEmpty(csvFileFullName))
            {
                using (TextFieldParser parser = new TextFieldParser(csvFileFullName, System.Text.Encoding.ASCII))
                {
                    parser.Delimiters = new string[] { "," };
                    while (!parser.EndOfData)
                    {
                        try
                        {
                            string[] fields = parser.ReadFields();
                            items.AddRange(fields);
                        }
                        catch (OutOfMemoryException) { throw; }
                        catch (Exception ex)
                        {
                            // A row that fails to parse is only logged, and reading continues
                            // while EndOfData is false.
                            Trace.WriteLine(string.Format("Failed to read CSV file! {0}", ex.Message));
                        }
                    }
                }
            }

            return items.ToArray();
        }
    }    
}
