/*
 * Maps the search target names used in filters and sort orders to database column names, matched
 * without regard to case. Several aliases lead to one column, and a name that is not in the table
 * is rejected rather than passed through.
 */
namespace VideoOS.EventServer.Common.Domain.Communication
{
    using System;
    using System.Collections.Generic;

    public static class SearchTargetMap
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase; for example "SourceId" and "objectid" both give
        /// "ObjectId", and "Time" and "Timestamp" both give "UtcCreated".
        /// </summary>
        private static readonly Dictionary<string, string> _targetMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Id", "Id" },
            { "UniqueId", "UniqueId" },
            { "ObjectId", "ObjectId" },
            { "SourceId", "ObjectId" },
            { "ObjectValue", "ObjectValue" },
            { "Global", "ObjectValue" },
            { "Number", "ObjectValue" },
            { "Timestamp", "UtcCreated" },
            { "Time", "UtcCreated" },
            { "CustomTag", "CustomTag" },
            { "Country", "CustomTag" },
            { "SourceName", "SourceName" },
            { "Source", "SourceName" },
            { "MessageId", "MessageId" },
            { "Message", "Message" },
            { "EventTypeName", "Message" },
            { "List", "Message" },
            { "SystemId", "SystemId" },
            { "SystemName", "SystemName" },
            { "Type", "Type" },
            { "EventTypeId", "TypeId" },
            { "CardholderId", "CH.CredentialHolderId" },
            { "CardholderName", "CredentialHolderName" },
            { "ObjectData", "ObjectData" },
            { "CameraId", "CameraId" },
            { "VendorName", "VendorName" },
            { "Name", "Name" }
        };

        /// <summary>
        /// Raises ArgumentException for a null or unknown target instead of returning it unchanged,
        /// so only listed names ever reach the query text; for example, "timestamp" returns
        /// "UtcCreated".
        /// </summary>
        public static string ConvertToDBTarget(string target)
        {
            if (target == null || !_targetMap.TryGetValue(target, out var dbTarget))
            {
                throw new ArgumentException($"Unsupported search target '{target}'.", nameof(target));
            }

            return dbTarget;
        }
    }
}
