/*
 * Adds a Merge extension that copies every entry of one string dictionary into another.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Common
{
    public static class ParametersExtension
    {
        public static void Merge(this Dictionary<string, string> @this, Dictionary<string, string> mergeParameters)
        {
            if (@this == null) throw new ArgumentNullException("this");
            if (mergeParameters == null) return;

            foreach (var parameter in mergeParameters)
            {
                // Indexer assignment overwrites existing keys: {a:1} merged with {a:2, b:3}
                // becomes {a:2, b:3}.
                @this[parameter.Key] = parameter.Value;
            }
        }
    }
}
