/*
 * Declares the contracts for laying out an event export as drawable pieces. The factory turns
 * export data, image tiles and page settings into IDrawable objects that each draw themselves into
 * a PDF document. IFrontpageData carries the content for the export's front page: image, title,
 * filter and downtime entries, and faulted servers.
 */
using System.Collections.Generic;
using VideoOS.Platform.AccessControl;
using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Every method returns an IDrawable, so callers can stack filter tables, events, images and
    /// separators the same way, each drawn from the position the previous one reached.
    /// </summary>
    public interface IDrawableFactory
    {
        IDrawable CreateDrawableFilterTableCentered(IEnumerable<ExportFilterData> filter, PageSettings settings);

        IDrawable CreateDrawableImage(System.Drawing.Image image);

        IDrawable CreateDrawableEvent(EventExportData eventData, PageSettings settings);

        IDrawable CreateDrawableEventDataTable(IEnumerable<EventExportDetailsData> data, PageSettings settings);

        IDrawable CreateDrawableImageRow(IEnumerable<ImageTileData> imageTileData, PageSettings settings);

        IDrawable CreateDrawableImageTile(ImageTileData imageTileData, PageSettings settings);
        
        IDrawable CreateDrawableImageTable(IEnumerable<ImageTileData> imageTileData, PageSettings settings);

        IDrawable CreateDrawableSeparatorLine();
    }

    public interface IFrontpageData
    {
        System.Drawing.Image Image { get; set; }
        string Title { get; set; }
        IEnumerable<ExportFilterData> FilterData { get; set; }
        IEnumerable<ExportFilterData> DowntimeData { get; set; }
        ExportFilterData FaultedServers { get; set; }
    }
}
