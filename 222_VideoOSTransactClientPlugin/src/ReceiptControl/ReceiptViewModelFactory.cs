/*
 * Chooses the receipt view model and its data source for a source id, from the requested mode,
 * from the shown workspace when the mode is Undefined, and from whether the Smart Client is
 * offline.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.ClientPlugin.DataAccess;
using VideoOS.Transact.ClientPlugin.Export;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class ReceiptViewModelFactory
    {
        private readonly OfflineFileManager _importManager;
        private ITransactQueryClient _queryClient;

        internal ReceiptViewModelFactory(ITransactQueryClient queryClient, OfflineFileManager importManager)
        {
            _importManager = importManager;
        	_queryClient = queryClient;
        }

        internal ReceiptViewModel Create(Guid sourceId, int maxReceiptItems, Mode mode)
        {
            // The live check comes first, so live mode wins even offline; after it, offline mode
            // reads imported files for any other request, and null is returned when nothing
            // matches.
            if (mode == Mode.ClientLive || (mode == Mode.Undefined && ClientControl.Instance.ShownWorkSpace.FQID.ObjectId == ClientControl.LiveBuildInWorkSpaceId))
            {
                return new LiveReceiptViewModel(new LiveDataAccess(_queryClient, sourceId), maxReceiptItems);
            }
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                return new PlaybackReceiptViewModel(new OfflineDataAccess(_importManager, sourceId), maxReceiptItems);
            if (mode == Mode.ClientPlayback || (mode == Mode.Undefined && ClientControl.Instance.ShownWorkSpace.FQID.ObjectId == ClientControl.PlaybackBuildInWorkSpaceId))
                return new PlaybackReceiptViewModel(new PlaybackDataAccess(_queryClient, sourceId), maxReceiptItems);
            return null;
        }

        /// <summary>
        /// Offline mode reads imported files; otherwise the query client is used.
        /// </summary>
        internal ISingleSourceHistoricDataAccess CreateSingleSourceHistoricDataAccess(Guid sourceId)
        {
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                return new OfflineDataAccess(_importManager, sourceId);
            return new PlaybackDataAccess(_queryClient, sourceId);
        }

    }
}
