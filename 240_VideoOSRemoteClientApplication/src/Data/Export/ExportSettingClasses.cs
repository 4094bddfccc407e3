/*
 * Builds and describes the export selection. ExportSettingsFactory walks each workroom's view and
 * turns every included view item into an ExportSettings, adding the panoramic viewpoint and lens
 * to camera settings. It also yields one extra settings object for each allowed related microphone
 * or speaker. ExportSettings identifies itself by device or view-item id for hashing and equality,
 * collects time intervals, and collapses them into one span with the Merge extension. Because
 * GetSelected is an iterator, its deselection and final toggle signal only happen as the caller
 * enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.MeltaLioWindowController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public class ExportSettings : IExportSettings
    {
        /// <summary>
        /// The device id wins when a device part exists with a non-empty id, otherwise the view
        /// item id is used. With neither present the getter throws, so GetHashCode and Equals also
        /// throw for such an instance.
        /// </summary>
        public virtual string Id
        {
            get
            {
                if (ExportDeviceSetting != null && ExportDeviceSetting.DeviceId != Guid.Empty)
                {
                    return ExportDeviceSetting.DeviceId.ToString();
                }

                if (ExportViewItemSetting != null)
                {
                    return ExportViewItemSetting.ViewItemId.ToString();
                }

                throw new NotSupportedException("ExportSettings cannot contain two empty items");
            }
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Equality rests only on Id, so two settings for the same device are equal even when their
        /// intervals or zoom differ, and a hash set of them keeps one per device.
        /// </summary>
        public override bool Equals(object obj)
        {
            ExportSettings other = obj as ExportSettings;
            return other != null && Id.Equals(other.Id);
        }

        /// <summary>
        /// Backs both the read-only interface view and the mutable IList, so intervals added
        /// through TimeIntervals are exactly what IExportSettings consumers enumerate.
        /// </summary>
        private readonly List<TimeInterval> _timeIntervals = new List<TimeInterval>();

        IEnumerable<TimeInterval> IExportSettings.TimeIntervals
        {
            get { return _timeIntervals; }
        }

        IExportDeviceSetting IExportSettings.ExportDeviceSetting
        {
            get { return ExportDeviceSetting; }
        }

        IExportViewItemSetting IExportSettings.ExportViewItemSetting
        {
            get { return ExportViewItemSetting; }
        }

        public IList<TimeInterval> TimeIntervals
        {
            get { return _timeIntervals; }
        }

        /// <summary>
        /// One span from the earliest start to the latest end, so gaps between the stored intervals
        /// are covered too.
        /// </summary>
        public TimeInterval GetEntireTimeInterval()
        {
            return _timeIntervals.Merge();
        }

        public ExportSettings()
        {
        }

        public ExportViewItemSetting ExportViewItemSetting { get; set; }

        public ExportDeviceSetting ExportDeviceSetting { get; set; }
    }

    /// <summary>
    /// Immutable pair of a settings object and one interval to attach to it; both values are fixed
    /// at construction.
    /// </summary>
    public class ExportSettingsAddIntervalEventArgs
    {
        public ExportSettingsAddIntervalEventArgs(ExportSettings exportSettings, TimeInterval timeInterval)
        {
            ExportSettings = exportSettings;
            TimeInterval = timeInterval;
        }

        public ExportSettings ExportSettings { get; }
        public TimeInterval TimeInterval { get; }
    }

    public static class TimeIntervalExtensions
    {
        /// <summary>
        /// Copies the timeline interval's begin and end into the export TimeInterval type.
        /// </summary>
        public static TimeInterval ToTimeInterval(this VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval @this)
        {
            return new TimeInterval(@this.BeginTime, @this.EndTime);
        }

        /// <summary>
        /// Folds the intervals into one covering span, seeded with start MaxValue and end MinValue,
        /// where each interval can only lower the start or raise the end. For 10:00–10:05 and
        /// 09:58–10:02 the result is 09:58–10:05. An empty sequence returns the seed itself, whose
        /// start lies after its end.
        /// </summary>
        public static TimeInterval Merge(this IEnumerable<TimeInterval> @this)
        {
            return @this.Aggregate(
                new TimeInterval(DateTime.MaxValue, DateTime.MinValue),
                (aggregate, current) => new TimeInterval(
                    current.StartTime < aggregate.StartTime ? current.StartTime : aggregate.StartTime,
                    current.EndTime > aggregate.EndTime ? current.EndTime : aggregate.EndTime));
        }
    }

    public static class ExportSettingsFactory
    {
        /// <summary>
        /// Get all ExportSettings that are selected
        /// </summary>
        /// <param name="windowManager"></param>
        /// <param name="keepSelected">keep the ExportSettings selected or turn of selection after this method</param>
        public static IEnumerable<ExportSettings> GetSelected([NotNull] Controllers.WindowManager.IWindowManager windowManager, bool keepSelected)
        {
            // Because this is an iterator body, the null check runs only when enumeration starts,
            // not when GetSelected is called.
            _ = windowManager.NullCheck(nameof(windowManager));

            // Each workroom paired with the view it currently shows; a view whose item list is
            // null contributes nothing.
            Dictionary<IWorkroom, VideoOS.RemoteClient.Application.Data.Configuration.View> workrooms = Controllers.MultiWindowController.MultiWindowController.GetWorkroomsAndViews(windowManager);

            foreach (KeyValuePair<IWorkroom, VideoOS.RemoteClient.Application.Data.Configuration.View> workroomAndView in workrooms)
            {
                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemList viewItems = workroomAndView.Value.ViewItems;
                if (viewItems != null)
                {
                    // Counts every slot in the list, including null and excluded items, so the
                    // index passed to CreateExportSettings matches the item's position in the
                    // view.
                    int viewItemIndex = 0;
                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase viewItem in viewItems)
                    {
                        if (viewItem != null)
                        {
                            ContentHolderBase contentHolder = viewItem.GetContentHolder(workroomAndView.Key);
                            if (contentHolder != null && contentHolder.Included)
                            {
                                var exportSettings = viewItem.CreateExportSettings(true, viewItemIndex);
                                // Only camera holders whose settings carry a device part get the
                                // current panoramic viewpoint and lens; a null viewpoint or blank
                                // lens keeps whatever CreateExportSettings put there.
                                if (contentHolder is CameraContentHolder cameraContentHolder && exportSettings.ExportDeviceSetting != null)
                                {
                                    // If multiple fisheye camera share the same device we need to keep track of which lens 
                                    // we want to export, to make sure that different view items capture data from the same lens.
                                    DigitalZoomRectangle digitalZoomRectangle = cameraContentHolder.GetPanoramicViewpoint();
                                    if (digitalZoomRectangle != null)
                                    {
                                        exportSettings.ExportDeviceSetting.DigitalZoomRectangle = digitalZoomRectangle;
                                    }
                                    string p = cameraContentHolder.GetPanoramicLensPosition();

                                    if (!String.IsNullOrWhiteSpace(p))
                                    {
                                        exportSettings.ExportDeviceSetting.PanoramicLensPosition = p;
                                    }

                                }

                                // Deselects the holder before its settings are handed out; with
                                // keepSelected true the selection survives the call.
                                if (!keepSelected)
                                {
                                    contentHolder.Included = false;
                                }

                                // Each settings object reaches the caller as soon as it is
                                // produced, followed by settings for related devices that pass
                                // ExportIsAllowed. These carry only id and name, with no intervals
                                // or zoom. Stopping enumeration early skips the later items, their
                                // deselection and the closing toggle signal.
                                yield return exportSettings;

                                // additionally we need to add all microphones and speakers that exist in the view item
                                foreach (ICamera relatedMicrophone in viewItem.GetRelatedCameras())
                                {
                                    // add a new ExportSetting for the microphone / speaker
                                    // We do not care if the microphone / speaker content holder is set to selected or not, if it is related to a camera, we must add it
                                    if (ExportSelectionHelper.ExportIsAllowed(relatedMicrophone.DeviceId) == true)
                                        yield return new ExportSettings
                                        {
                                            ExportDeviceSetting = new ExportDeviceSetting
                                            {
                                                DeviceId = relatedMicrophone.DeviceId,
                                                DeviceName = relatedMicrophone.Name
                                            }
                                        };
                                }
                            }
                        }
                        viewItemIndex++;
                    }
                }
            }


            // Update the content holders so they know that they were not selected/unselected
            windowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewSelector?.SignalIncludeViewItemToggled();
        }
    }
}
