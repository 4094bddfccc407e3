using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application;
using VideoOS.UI.Common.WPF.Dashboard;
using static VideoOS.Platform.Data.ThumbnailQueue;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// Handler to create snapshots from the given <see cref="IEnumerable{T}"/> of type <see cref="SearchResultData"/>
/// and save them to the snapshot path defined in the PRIBEZO options of the MeltaLio client.
/// </summary>
internal class SnapshotHandler : ISnapshotHandler
{
    /// <summary>
    /// This sequence is enumerated more than once: here for the count, in GetSnapshots, and in
    /// FailAllResults. It must yield the same items each time, or the completion count never
    /// matches.
    /// </summary>
    private readonly IEnumerable<SearchResultData> _searchResultDataList;
    // Contains the snapshots that failed to be created,
    // the snapshot title is {videofile/camera name} + {the time the snapshot was taken}
    private List<string> _failedSnapshots = new List<string>();

    /// <summary>
    /// These GDI+ objects are shared by every handler. Access to them goes through _lockGraphics.
    /// The fade brush alpha 178/255 is about 70 % opaque grey, and the box alpha 144/255 is about
    /// 56 % opaque black.
    /// </summary>
    private static Font _thumbnailNormalFont = new Font(FontFamily.GenericSansSerif, 10.0f, GraphicsUnit.Millimeter);
    private static SolidBrush _thumbnailFadeoutBrush = new SolidBrush(Color.FromArgb(178, 169, 169, 169));
    private static SolidBrush _thumbnailBackroundBrush = new SolidBrush(Color.FromArgb(144, 0, 0, 0));
    private static SolidBrush _thumbnailTextBrush = new SolidBrush(Color.White);
    private static Object _lockGraphics = new Object();

    private readonly object _lockObject = new object();
    private readonly Microsoft.Extensions.Logging.ILogger _logger;
    // Only keep the first error message in the message bar or in the message dialog, if the snapshots failed to be created.
    private string _firstErrorMessage;
    private readonly string _snapshotPath;
    
    /// <summary>
    /// Total number of results. The result is the snapshot, not the SearchResultData.
    /// </summary>
    private readonly int _numberOfResults;
    /// <summary>
    /// Number of results that have been received so far. The result is the snapshot, not the SearchResultData.
    /// </summary>
    private int _numberOfReceivedResults;
    /// <summary>
    /// Number of successful results. The result is the snapshot, not the SearchResultData.
    /// </summary>
    private int _numberOfSuccessfulResults;

    /// <inheritdoc cref="ISnapshotHandler"/>
    public event EventHandler<SnapshotHandlerEventArgs> AllResultsReceived;

    /// <summary>
    /// Construct a new instance of type <see cref="SnapshotHandler"/>.
    /// </summary>
    /// <param name="searchResultDataList">The results to create snapshots from.</param>
    /// <param name="logger">Used for logging error messages.</param>
    /// <param name="optionManager">Used to get the snapshot path from the MeltaLio client PRIBEZO options.</param>
    public SnapshotHandler([NotNull] IEnumerable<SearchResultData> searchResultDataList, [NotNull] Microsoft.Extensions.Logging.ILogger logger, [NotNull] IOptionManager optionManager)
    {
        searchResultDataList.NullCheck(nameof(searchResultDataList));
        logger.NullCheck(nameof(logger));
        optionManager.NullCheck(nameof(optionManager));

        _searchResultDataList = searchResultDataList;
        _logger = logger;
        _numberOfResults = searchResultDataList.Count();
        // Null if the option is missing or is not a StringOption. CreateDirectory then throws, and
        // every result fails with the invalid-path message.
        _snapshotPath = (optionManager.GetOption(OptionId.ApplicationSnapshotPath) as StringOption)?.Value;
    }

    /// <summary>
    /// Create snapshot path if it does not exist. Return false if not possible.
    /// </summary>
    /// <returns>False if path could not be created, True if snapshots can be saved.</returns>
    public bool CreateSnapshotPath()
    {
        // CreateDirectory does nothing when the folder already exists, so this only fails on a bad
        // or inaccessible path.
        try
        {
            Directory.CreateDirectory(_snapshotPath);
        }
        catch (Exception e)
        {
            // This raises AllResultsReceived directly, without going through the received counter.
            FailAllResults(Strings.SearchResultsActionSnapshotErrorMessageInvalidPath, e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Create snapshots from each search result data in the <see cref="IEnumerable{T}"/> of type<see cref="SearchResultData"/>.
    /// </summary>
    public void GetSnapshots()
    {
        // AllResultsReceived is invoked without a null check, so a subscriber must be attached
        // before this call. With an empty list nothing is enqueued and the event is never raised.
        if (CreateSnapshotPath())
        {
            // Grouping by Item means the playback right is checked once per camera rather than
            // once per result.
            IEnumerable<IGrouping<Item, SearchResultData>> itemGroups = _searchResultDataList.GroupBy(x => x.Item);
            foreach (IGrouping<Item, SearchResultData> itemGroup in itemGroups)
            {
                // Check authorization
                if (!itemGroup.Key.Authorization.TryGetValue("Playback", out string playbackAuthorization) ||
                    playbackAuthorization != "Yes")
                {

                    // Each unauthorized result still counts as received, so the completion count
                    // can reach the total.
                    foreach (SearchResultData searchResultData in itemGroup)
                    {
                        HandleError(Strings.SearchResultsActionSnapshotErrorMessageNoPlaybackAuthorization, searchResultData);
                        ResultReceived();
                    }
                    continue;
                }

                itemGroup.ForEach(searchResultData =>
                {
                    ThumbnailQueue.Instance.Enqueue(
                        searchResultData.Item,
                        searchResultData.TriggerTime,
                        ThumbnailGetStrategy.Default,
                        new(),
                        (request, result) =>
                        {
                            HandleSnapshot(result, searchResultData);
                        });
                });
            }
        }
    }

    /// <summary>
    /// Determines whether the file system entry for a file or directory specifies that the current
    /// process has the rights to write to a file or directory.
    /// </summary>
    /// <param name="path">The path to the folder to be checked.</param>
    /// <returns>True if the user have rights to write to the folder, false otherwise.</returns>
    public bool HasWritePermissionOnDir(string path)
    {
        bool writeAllow = false;
        bool writeDeny = false;
        DirectoryInfo directoryInfo = new DirectoryInfo(path);
        DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();
        // Both explicit and inherited rules are read.
        AuthorizationRuleCollection rules = directorySecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

        foreach (FileSystemAccessRule rule in rules)
        {
            if ((FileSystemRights.Write & rule.FileSystemRights) == FileSystemRights.Write)
            {
                if (rule.AccessControlType == AccessControlType.Allow)
                {
                    writeAllow = true;
                }
                else if (rule.AccessControlType == AccessControlType.Deny)
                {
                    writeDeny = true;
                }
            }
        }

        // Rules for every identity are counted, and a Deny rule carrying Write wins over any
        // Allow.
        return writeAllow && !writeDeny;
    }

    private void HandleSnapshot(BitmapDataResult result, SearchResultData searchResultData)
    {
        // Every branch below ends in ResultReceived, because all exceptions are caught. Each
        // result therefore counts exactly once.
        if (result.BitmapData != null)
        {
            try
            {
                bool isImageInGap = VideoSearchResultUserControl.IsImageInGap(result, searchResultData.TriggerTime);

                Bitmap bitmap = result.BitmapData.GetBitmap();
                if (isImageInGap)
                {
                    // For a gap image, a following image marks it as before the recordings.
                    // Otherwise it is after them.
                    string thumbnailOverlayText = result.BitmapData.IsNextAvailable
                        ? Strings.ThumbnailOverlayBeforeRecordings
                        : Strings.ThumbnailOverlayAfterRecordings;
                    ApplyFadeoutEffect(bitmap, thumbnailOverlayText);
                }

                // When saving an image locally, there is a possibility that the file directory is busy. We give the save
                // three chances to solve this, with 20 ms between each time.
                int i = 3;
                do
                {
                    // Only the one listed error code is retried. The third consecutive failure
                    // rethrows. That is three attempts at most, with two 20 ms pauses.
                    string snapshotPath = MakeFullSnapshotPath(result, searchResultData);
                    try
                    {
                        bitmap.Save(snapshotPath, ImageFormat.Png);
                        break;
                    }
                    catch (ExternalException ex)
                    {
                        if (ex.ErrorCode != -2147467259 || --i <= 0) throw;
                        Thread.Sleep(20);
                    }
                } while (i > 0);

                _numberOfSuccessfulResults++;
            }
            catch (PathTooLongException pathTooLongException)
            {
                HandleError(Strings.SearchResultsActionSnapshotErrorMessagePathTooLong, searchResultData, pathTooLongException);
            }
            catch (Exception exception)
            {
                string errorMessage;
                // The folder's ACL decides which message is shown. The exception is logged either
                // way.
                bool hasWritePermission = true;
                try
                {
                    hasWritePermission = HasWritePermissionOnDir(_snapshotPath);
                }
                catch (Exception aclException)
                {
                    _logger.LogError(aclException, "{ErrorMessage}", aclException.Message);
                }
                if (!hasWritePermission)
                {
                    errorMessage = Strings.SearchResultsActionSnapshotErrorMessageNoWritePermissionOnDirectory;
                }
                else
                {
                    errorMessage = Strings.SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnSaving;
                }

                HandleError(errorMessage, searchResultData, exception);
            }
        }
        else
        {
            // No bitmap means retrieval failed. The result's own state picks the message.
            string errorMessage;
            if (result.NoImageAvailable)
            {
                errorMessage = Strings.SearchResultsActionSnapshotErrorMessageImageNotAvailable;
            }
            // Unauthorized exception when the user has survaillance right, but not playback right
            else if (result.Exception is UnauthorizedAccessException)
            {
                errorMessage = Strings.SearchResultsActionSnapshotErrorMessageUnauthorizedCameraAccess;
            }
            else
            {
                errorMessage = Strings.SearchResultsActionSnapshotErrorMessageUnexpectedErrorOnRetrieving;
            }
            HandleError(errorMessage, searchResultData, result.Exception);
        }

        ResultReceived();
    }

    /// <summary>
    /// The full path to the snapshot, built from the user defined folder, the date and time of the image and the camera name.
    /// </summary>
    private string MakeFullSnapshotPath(BitmapDataResult result, SearchResultData searchResultData, int suffix = -1)
    {
        // The image time is converted and formatted through TimeZoneManager, so file names follow
        // the client's time zone, not UTC.
        TimeZoneManager timeZoneManager = new TimeZoneManager();
        string datePart = timeZoneManager.ConvertAndFormat("yyyy-MM-dd", result.BitmapData.DateTime);
        string timePart = timeZoneManager.ConvertAndFormat("HH:mm:ss.fff", result.BitmapData.DateTime);

        string snapshotPath = CameraContentHolder.CreateFullSnapshotPath(
            _snapshotPath,
            datePart, timePart, searchResultData.Item.Name);

        return snapshotPath;
    }

    /// <summary>
    /// Paint a semi transparent fadeout layer on top of the bitmap
    /// representing search results in a gap outside the recordings.
    /// Paint a dark rectangle in the middle of the layer with a white font in the middle of the rectangle.
    /// </summary>
    /// <param name="image">The bitmap to paint on.</param>
    /// <param name="overlayText">Text to be displayed on the image.</param>
    private static void ApplyFadeoutEffect(Bitmap image, string overlayText)
    {
        // The lock serializes use of the shared static font and brushes across concurrent
        // callbacks.
        lock (_lockGraphics)
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.FillRectangle(_thumbnailFadeoutBrush, 0, 0, image.Width, image.Height);

                Size textSize = graphics.MeasureString(overlayText, _thumbnailNormalFont).ToSize();
                // Adds 12 px of padding. For example, text measuring 100×20 on a 640×480 image
                // gives a 112×32 box at (264, 224), with the text starting at (274, 230).
                textSize.Width += 12;
                textSize.Height += 12;
                Point backgroundTopLeft = new Point((image.Width - textSize.Width) / 2, (image.Height - textSize.Height) / 2);

                graphics.FillRectangle(_thumbnailBackroundBrush, new Rectangle(backgroundTopLeft, textSize));
                graphics.DrawString(overlayText, _thumbnailNormalFont, _thumbnailTextBrush, new RectangleF(backgroundTopLeft.X + 10, backgroundTopLeft.Y + 6, textSize.Width, textSize.Height));
            }
        }
    }

    private void ResultReceived()
    {
        // The event is raised once, when the last of _numberOfResults results arrives.
        lock (_lockObject)
        {
            _numberOfReceivedResults++;
            if (_numberOfReceivedResults == _numberOfResults)
            {
                AllResultsReceived.Invoke(this, new SnapshotHandlerEventArgs(
                    _numberOfResults,
                    _numberOfSuccessfulResults,
                    _failedSnapshots,
                    _firstErrorMessage));
            }
        }
    }

    /// <summary>
    /// Log the error message with error logging and keep the first error message to display in the message bar or message dialog.
    /// </summary>
    private void HandleError(string errorMessage, SearchResultData searchResultData, Exception exception = null)
    {
        // Only the first error message is kept and logged. Every failure still adds its title to
        // the list.
        lock (_lockObject)
        {
            if (string.IsNullOrEmpty(_firstErrorMessage))
            {
                _firstErrorMessage = errorMessage;
                _logger.LogError(exception, "{ErrorMessage}", errorMessage);
            }
            _failedSnapshots.Add(BuildSnapshotTitle(searchResultData));
        }
    }

    /// <summary>
    /// If an exception is thrown during the creation of the snapshot path, no snapshots can be created.
    /// This handling method marks all results as failed, keeps the error message for the message bar or message dialog,
    /// and logs the error message once, since there is no point of logging more than once if all results
    /// fail for the same reason.
    /// </summary>
    private void FailAllResults(string errorMessage, Exception exception = null)
    {
        // The path failed, so every result is listed as failed and the success count is still 0.
        _failedSnapshots.AddRange(_searchResultDataList.Select(srd => BuildSnapshotTitle(srd)));
        _firstErrorMessage = errorMessage;
        _logger.LogError(exception, "{ErrorMessage}", errorMessage);
        AllResultsReceived.Invoke(this, new SnapshotHandlerEventArgs(_numberOfResults, _numberOfSuccessfulResults, _failedSnapshots, _firstErrorMessage));
    }

    private string BuildSnapshotTitle(SearchResultData searchResultData)
    {
        // The result title is used, falling back to the camera name when the title is null or
        // empty.
        var name = string.IsNullOrEmpty(searchResultData.Title) ? searchResultData.Item.Name : searchResultData.Title;
        var time = searchResultData.TriggerTime.ToString(CultureInfo.CurrentCulture);
        return string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionSnapshotFailedSnaphotTitle, name, time);
    }
}
