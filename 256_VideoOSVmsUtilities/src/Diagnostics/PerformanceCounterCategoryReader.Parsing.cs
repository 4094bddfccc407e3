using System.Collections.Generic;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    public static partial class PerformanceCounterCategoryReader
    {
        /// <summary>
        /// Splits a PDH multi-string list (names separated by nulls, ending in a double null) into
        /// its names.
        /// </summary>
        /// <param name="multiString">The buffer filled by PDH</param>
        /// <returns>The names in the order PDH wrote them</returns>
        private static string[] ParseNames(char[] multiString)
        {
            var names = new List<string>();
            int start = 0;
            for (int i = 0; i < multiString.Length; i++)
            {
                if (multiString[i] != '\0')
                    continue;

                // An empty name is the terminating second null.
                if (i == start)
                    break;

                names.Add(new string(multiString, start, i - start));
                start = i + 1;
            }
            return names.ToArray();
        }
    }
}
