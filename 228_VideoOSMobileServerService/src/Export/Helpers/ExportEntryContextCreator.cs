using System;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    /// <summary>
    /// The VMS login of the session that asked for an export, while the export is kept (none once the
    /// export is gone or was read from disk).
    /// </summary>
    internal class ExportEntryContextCreator
    {
        private readonly Guid _exportId;

        public ExportEntryContextCreator(Guid exportId)
        {
            _exportId = exportId;
        }

        public UserContext Creator()
        {
            return (ExportManager.Instance.GetExport(_exportId) as ExportEntry)?.UserContext?.Reference?.UserContext;
        }
    }

    /// <summary>
    /// The devices of an earlier export (for a re-export): its cameras, or their related microphones or
    /// speakers, by id; what the export does not hold is asked of the fallback retriever.
    /// </summary>
    internal class ExportEntryItemRetriever
    {
        private readonly Guid _exportId;
        private readonly ItemRetriever _failItemRetriever;
        private readonly Guid _kind;

        public ExportEntryItemRetriever(Guid exportId, ItemRetriever failItemRetriever, Guid kind)
        {
            _exportId = exportId;
            _failItemRetriever = failItemRetriever;
            _kind = kind;
        }

        public Item ItemRetriever(Guid itemId, Guid itemType)
        {
            var item = (ExportManager.Instance.GetExport(_exportId) as ExportEntry)?.Cameras?
                .Select(cameraItems => _kind == Kind.Microphone ? cameraItems.RelatedMicrohpone
                    : _kind == Kind.Speaker ? cameraItems.RelatedSpeaker : cameraItems.Camera)
                .FirstOrDefault(related => related != null && related.FQID.ObjectId == itemId);
            return item ?? _failItemRetriever?.Invoke(itemId, itemType);
        }
    }
}
