using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using VideoOS.Administration.Client;
using Environment = System.Environment;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Generates copy name, using patern "sourceName Copy".
    /// </summary>
    public static class CopyName
    {
        /// <summary>
        /// Generate copy name in pattern "defaultName-Copy" or "defaultName-Copy(1)", "defaultName-Copy(2)"...
        /// If another name with same pattern (defaultName-Copy(X)) already exists in collection the next name runs with higher number: +1 (Y).
        /// </summary>
        /// <param name="sourceName">Original name to copy</param>
        /// <param name="collection">Collection of unique names</param>
        /// <returns>New copy name</returns>
        public static string GetCopyName(string sourceName, IEnumerable collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            string result = string.Empty;
            
            // Default copy name : "last name-Copy"
            string defaultCopyName = string.Format(CultureInfo.CurrentCulture,"{0}-{1}", sourceName, Controls.Properties.Forms.CopyNameEnd);
            int count = 1;
            while (string.IsNullOrEmpty(result))
            {
                bool found = false;
                // The whole collection is scanned once per candidate, so the work grows as the
                // number of existing copies times the collection size.
                foreach (object obj in collection)
                {
                    string name = GetName(obj);
                    // Something went wrong in getting collection, cannot get correct name from the collection.
                    // Return initial name to prevent not wanted profile copies.
                    if (string.IsNullOrEmpty(name))
                        return sourceName;

                    // Ordinal, case-sensitive comparison.
                    if (defaultCopyName == name)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    count++;
                    defaultCopyName = string.Format(CultureInfo.InvariantCulture, "{0}-{1}({2})", sourceName, Controls.Properties.Forms.CopyNameEnd, 
                        count.ToString(CultureInfo.InvariantCulture));
                }
                else
                    result = defaultCopyName;
            }
            return result;
        }

        private static string GetName(object obj)
        {
            string str= string.Empty;
            try
            {
                // Every item needs a readable string property called Name. Anything else,
                // including a null item, becomes an ArgumentException.
                str=(string) obj.GetType().GetProperty("Name").GetValue(obj, null);
            }
            catch
            {
                throw new ArgumentException("Not supported object type. Object doesn't have Name property");
            }
            return str;
        }
    }
}
