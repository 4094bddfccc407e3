/*
 * Translates client search target names into database column expressions for both filtering and
 * ordering. Several client names share one column: Timestamp and Time both map to UtcCreated, and
 * Global and Number both map to ObjectValue. Unknown names are not rejected; they are
 * bracket-quoted one dot-separated part at a time.
 */
using System.Collections.Generic;

namespace VideoOS.Event.Server.DB.Search
{
    /// <summary>
    /// Maps search targets from the name used by Client to the column names used when searching DB
    /// </summary>
    public static class SearchTargetMap
    {
        private static Dictionary<string, string> _targetMap = new Dictionary<string, string>            
        {
            {"ObjectValue","ObjectValue"},
            {"Timestamp","UtcCreated"},
            {"CustomTag","CustomTag"},
            {"Message","Message"},
            {"Global","ObjectValue"},
            {"Source","SourceName"},
            {"Country", "CustomTarget"},
            {"List","Message"},
            {"Number","ObjectValue"},
            {"SystemId","SystemId"},
            {"SystemName","SystemName"},
            {"Time", "UtcCreated"},
            {"Type","Type"},
            {"SourceId","ObjectId"},
            {"ObjectId","ObjectId"},
            {"SourceName","SourceName"},
            {"EventTypeId","TypeId"},
            {"EventTypeName","Message"},
            {"CardholderId","CH.CredentialHolderId"},
            {"CardholderName","CredentialHolderName"}
        };
        /// <summary>
        /// Lookup uses the default case-sensitive comparer, so "timestamp" misses the map and comes
        /// back as [timestamp]. A null target throws from TryGetValue.
        /// </summary>
        public static string ConvertToDBTarget(string target)
        {
            string dbTarget;
            _targetMap.TryGetValue(target, out dbTarget);
            if (dbTarget == null)
            {
                return QuoteIdentifier(target);
            }
            return dbTarget;
        }

        /// <summary>
        /// Example: "Foo.Bar]x" becomes "[Foo].[Bar]]x]". A closing bracket is doubled so it cannot
        /// end the quoted part early.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "[" + parts[i].Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }
    }
}
