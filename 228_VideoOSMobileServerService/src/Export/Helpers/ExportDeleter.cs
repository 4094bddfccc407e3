/*
 * Applies a supplied delete function to one or more exports. One batch overload takes pairs of
 * export id and investigation id, and the other uses one investigation id for all exports. The
 * ErrorCodes each call returns are discarded.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    public class ExportDeleter
    {
        /// <summary>
        /// Each pair's Key is the export id and its Value is the investigation id.
        /// </summary>
        internal static void DeletExports(Func<Guid, Guid, FootageChannelsManager, ErrorCodes> exportDeleter, IEnumerable<KeyValuePair<Guid, Guid>> exportIds, FootageChannelsManager footageChannlesManager)
        {
            foreach (var exportId in exportIds)
            {
                DeletExport(exportDeleter, exportId.Key, exportId.Value, footageChannlesManager);
            }
        }

        internal static void DeletExports(Func<Guid, Guid, FootageChannelsManager, ErrorCodes> exportDeleter, IEnumerable<Guid> exportIds, Guid investigationId, FootageChannelsManager footageChannlesManager = null)
        {
            foreach (var exportId in exportIds)
            {
                DeletExport(exportDeleter, exportId, investigationId, footageChannlesManager);
            }
        }

        /// <summary>
        /// The delegate's result is ignored. An exception from it propagates and stops the rest of
        /// a batch.
        /// </summary>
        internal static void DeletExport(Func<Guid, Guid, FootageChannelsManager, ErrorCodes> exportDeleter, Guid exportId, Guid investigationId, FootageChannelsManager footageChannlesManager)
        {
            exportDeleter(exportId, investigationId, footageChannlesManager);
        }
    }
}
