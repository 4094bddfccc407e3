using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// Helper class for reading the export project file (Video/Project.scp) of a video export.
    ///
    /// The export project file contains, among other things, the track-table-to-device
    /// mapping. The following XPath is used:
    ///     /ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources/OfflineSourceInfo[SourceId="{deviceId}"]/TableName
    /// </summary>
    internal static class ExportProjectFile
    {
        private const string OfflineSourceInfoPath = @"/ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources/OfflineSourceInfo";

        /// <summary>
        /// Cache of resolved track tables, to avoid reading the Project.scp
        /// for every single device of the same export. The key is "{exportId}/{itemId}" and the
        /// value is the resolved track table id (or itemId itself if no track table exists).
        /// </summary>
        private static readonly ConcurrentDictionary<string, Guid> TableNames = new ConcurrentDictionary<string, Guid>();

        /// <summary>
        /// Resolves the track table id for a given exported device (itemId).
        /// If no track table exists, the itemId is returned unchanged.
        /// </summary>
        /// <param name="exportId">Id of the export</param>
        /// <param name="itemId">Id of the exported device</param>
        /// <returns>The resolved track table id, or <paramref name="itemId"/> if none was found</returns>
        public static Guid ResolveTableName(Guid exportId, Guid itemId)
        {
            // Empty ids skip both the lookup and the cache; itemId is returned as given, even when
            // it is itself empty.
            if (Guid.Empty == exportId || Guid.Empty == itemId)
            {
                return itemId;
            }

            // Every outcome is cached for the life of the process, including the itemId fallback
            // from a missing export, a missing file or an exception, so a project file that
            // appears later is never read for that key. Under concurrency the factory may run more
            // than once, but only one result is stored.
            return TableNames.GetOrAdd(
                exportId + "/" + itemId,
                key => ReadTableName(exportId, itemId));
        }

        private static Guid ReadTableName(Guid exportId, Guid itemId)
        {
            try
            {
                IExportEntry export = ExportManager.Instance.GetExport(exportId);
                if (export == null)
                {
                    return itemId;
                }

                string projectFile = Path.Combine(export.FilePath, "Video", "Project.scp");
                if (!File.Exists(projectFile))
                {
                    return itemId;
                }

                XmlDocument doc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(projectFile, SecurityXmlReaderSettings.Settings))
                {
                    doc.Load(reader);
                }

                // Guid.ToString() yields the lowercase hyphenated form, so SourceId must hold
                // exactly that text to match.
                XmlNode node = doc.SelectSingleNode(
                    OfflineSourceInfoPath + "[SourceId=\"" + itemId.ToString() + "\"]/TableName");

                // A TableName that is empty or holds Guid.Empty counts as not found, so the
                // device's own id is used.
                if (node != null && Guid.TryParse(node.InnerText, out Guid tableName) && Guid.Empty != tableName)
                {
                    Log.Instance.LogInformation(
                        "ExportProjectFile" + $", Device {itemId} of export {exportId} is stored in track table {tableName}");
                    return tableName;
                }

                Log.Instance.LogWarning(
                    "ExportProjectFile" + $", No track table found for device {itemId} in '{projectFile}'");
            }
            catch (Exception ex)
            {
                // The exception is logged and ignored, and execution falls through to the itemId
                // fallback, which the caller then caches.
                Log.Instance.LogError("ExportProjectFile, " + ex.Message);
            }

            return itemId;
        }
    }
}
