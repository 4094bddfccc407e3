/*
 * Bundles the key-value event details and the image tiles of one exported event; both sequences
 * are stored as passed, without copying, null checks or enumeration.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    public class EventExportData
    {
        public EventExportData(IEnumerable<EventExportDetailsData> eventData, IEnumerable<ImageTileData> imageData)
        {
                EventData = eventData;
                ImageData = imageData;
        }

        public IEnumerable<ImageTileData> ImageData { get; set; }

        public IEnumerable<EventExportDetailsData> EventData { get; set; }
    }
}
