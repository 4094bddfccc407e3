/*
 * Turns the per-device clip files of an export job into one merged video by building an adaptive
 * or sequential merger from the MergeTool library and running it. The constructor locates the
 * export fonts, wraps the telemetry logger and points the global FFmpeg folder at the assembly's
 * directory. DoWork then gathers source files in the job's device order, attaches timestamp and
 * optional camera-name overlays, creates the merger and runs it. Cancel and Dispose forward to the
 * merger once it exists. MergeOptions holds static conversions from option and export enums to
 * MergeTool settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

using VideoOS.MergeTool;
using VideoOS.MergeTool.Overlay;
using VideoOS.MergeTool.Tools;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Font = VideoOS.MergeTool.Overlay.Font;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    internal class MergeMediaExporter : IDisposable
    {
        /// <summary>
        /// Created anew on each DoWork call and null until then, which is why Cancel and Dispose
        /// use null-conditional calls.
        /// </summary>
        private IMediaMerger _mediaMerger;
        /// <summary>
        /// Black with alpha 150 of 255, giving a semi-transparent box behind both the timestamp and
        /// the camera-name text.
        /// </summary>
        private static Color _background = Color.FromArgb(150, Color.Black);
        /// <summary>
        /// The static initializer generates this once per process, so every exporter in the process
        /// hands its mergers the same working folder name unless something reassigns this public
        /// field.
        /// </summary>
        public static string MergeWorkingFolder = Guid.NewGuid().ToString();

        [NotNull]
        private readonly ExportJobData _exportJobData;

        /// <summary>
        /// Both events are passed to the merger as delegate values when CreateMergeJob runs, so
        /// handlers have to be attached before DoWork; handlers added afterwards are not seen by
        /// that merger.
        /// </summary>
        public event Action<int> UiProgressUpdated;
        public event Action<MergeState> UiProgressBarState;

        /// <summary>
        /// Wraps the telemetry logger of the "Client" category and is handed to each merger for its
        /// diagnostic output.
        /// </summary>
        public ILogger _logger;

        /// <summary>
        /// Built from the export font folder and the default font file name; each overlay asks it
        /// for the font file to draw with.
        /// </summary>
        private FontSelector _fontSelector;
        private const string _fontDirectory = @"resources\ExportFonts\";
        private const string _fontDefaultFile = "NotoSans_Condensed-Bold.ttf";

        public MergeMediaExporter([NotNull] ExportJobData exportJobData)
        {
            // GetDirectoryName strips the base directory's trailing separator, e.g. C:\App\
            // becomes C:\App, and the relative font folder is then appended, giving
            // C:\App\resources\ExportFonts\.
            var fontDirectory = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory).ToString(), _fontDirectory));
            _fontSelector = new FontSelector(fontDirectory, _fontDefaultFile);
            exportJobData.NullCheck();
            _exportJobData = exportJobData;
            _logger = new MergeToolLogger(VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"));

            // Runs in the constructor, so the FFmpeg folder is already set when DoWork creates a
            // merger.
            SetFFmpegInstallFolder();
        }

        /// <summary>
        /// Returns only the timestamp overlay, placed top-left, because camera-name overlays are
        /// attached per source file instead; it passes null to GetFontFile where camera names pass
        /// their text.
        /// </summary>
        private IEnumerable<IOverlay> PrepareOverlays()
        {
            var overlays = new List<IOverlay>();
            var overlayTimestamp = new OverlayTimestamp
            {
                Location = new Location { X = 0, Y = 0, HorizontalAlignemnt = HorizontalAlignemnt.Left, VerticalAlignemnt = VerticalAlignemnt.Top },
                Background = new Background { Color = _background, Border = new Border(3), Enabled = true},
                Font = new Font { FontFile = new FileInfo(_fontSelector.GetFontFile(null).FontFile), Size = CalculateFontSize(), Color = Color.White },
            };
            overlays.Add(overlayTimestamp);
            return overlays;
        }

        /// <summary>
        /// Sets a process-wide MergeTool setting to the folder holding the executing assembly, e.g.
        /// an assembly at C:\App\Client.dll gives C:\App, so every merger in the process uses that
        /// folder as its FFmpeg install folder.
        /// </summary>
        private void SetFFmpegInstallFolder()
        {
            var folder = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent;
            GlobalConfiguration.FFmpegInstallFolder = folder;   
        }

        /// <summary>
        /// Builds a fresh merger from the current job data on every call and then starts that
        /// merger's work.
        /// </summary>
        public void DoWork()
        {
            CreateMergeJob();
            _mediaMerger?.DoWork();
        }

        private void CreateMergeJob()
        {
            var overlays = PrepareOverlays();
            // Only Adaptive selects the adaptive merger; every other sequence type falls through
            // to concatenation.
            var mergeType = _exportJobData.ExportData.VideoClipMergedFormatData.SelectedSequenceType;
            if (mergeType == SequenceType.Adaptive) // Adaptive Merge
            {
                // Source files are gathered at this moment, so the merger sees the job's export
                // files and device order as they are when DoWork runs.
                _mediaMerger = new MergedMediaAdaptive(
                    _exportJobData,
                    _logger,
                    UiProgressBarState,
                    UiProgressUpdated,
                    PrepareSourceFiles(),
                    overlays,
                    MergeWorkingFolder
                );
            }
            else // Sequential Merge
            {
                _mediaMerger = new MergedMediaConcatenate(
                    _exportJobData,
                    _logger,
                    UiProgressBarState,
                    UiProgressUpdated,
                    PrepareSourceFiles(),
                    overlays,
                    MergeWorkingFolder
                );
            }
        }

        /// <summary>
        /// Does nothing before DoWork has created a merger.
        /// </summary>
        public void Cancel()
        {
            _mediaMerger?.Cancel();
        }

        /// <summary>
        /// Disposes only the merger, and like Cancel it does nothing before DoWork.
        /// </summary>
        public void Dispose()
        {
            _mediaMerger?.Dispose();
        }

        /// <summary>
        /// Builds the merge inputs in the order of ExportDeviceOrder, and within each device in the
        /// order of its export file details. A null or empty order list yields an empty result, and
        /// devices absent from the order list are left out even if they hold files.
        /// </summary>
        private IEnumerable<SourceFile> PrepareSourceFiles()
        {
            var sourceFilenames = new List<SourceFile>();

            var exportOrders = _exportJobData.ExportData.ExportDeviceOrder;

            if (exportOrders != null && exportOrders.Any())
            {
                foreach (var deviceOrderInfo in exportOrders)
                {
                    // An order entry matches a device only when id, start and end time all agree;
                    // if several match, the first is taken, and if none match, the entry is
                    // skipped.
                    var eci = _exportJobData.ExportDeviceInformations.Where(deviceInfo => deviceInfo.Device.DeviceId == deviceOrderInfo.DeviceId)
                                                           .Where(deviceInfo => deviceInfo.TimeInterval.StartTime == deviceOrderInfo.StartTime)
                                                           .Where(deviceInfo => deviceInfo.TimeInterval.EndTime == deviceOrderInfo.EndTime)
                                                           .FirstOrDefault();
                    if (eci != null)
                    {
                        // Only files owned by the merged video clip export are used; files
                        // produced for other export formats of the same device are ignored.
                        var efds = eci.ExportFileDetails.Where(file => file.Owner == ExportFileOwner.VideoClipMergedExport).ToList();

                        if (efds.Any())
                        {
                            foreach (var file in efds)
                            {
                                // Each file is looked for as an MKV under the working path, in the
                                // folder named by the AVITitle resource string, e.g. file name
                                // cam1 gives WorkingPath\AVITitle\cam1.mkv.
                                var fileName = Path.Combine(_exportJobData.WorkingPath, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.AVITitle, file.FileName + ".mkv");
                                // The device id is stored as the tag and the file's own start time
                                // is kept, giving the merger per-file device and timing data.
                                var s = new SourceFile(new FileInfo(fileName))
                                {
                                    Tag = eci.Device.DeviceId,
                                    StartTime = file.StartTime,
                                };
                                
                                // The camera-name overlay is added per file, so when a device has
                                // several files each one carries the same name.
                                if (_exportJobData.ExportData.VideoClipMergedFormatData.IncludeCameraNames)
                                {
                                    s.Overlays.Add(CreateCameraNameOverlay(eci.Device.Name, _exportJobData.ExportData.VideoClipMergedFormatData.SelectedSequenceType));
                                }

                                sourceFilenames.Add(s);
                            }
                        }
                    }
                }
            }

            return sourceFilenames;
        }

        /// <summary>
        /// Places the camera name bottom-left with the same background and font size as the
        /// top-left timestamp, and passes the name itself to the font selector where the timestamp
        /// passes null.
        /// </summary>
        private OverlayText CreateCameraNameOverlay(string cameraName, SequenceType sequenceType)
        {
            VerticalAlignemnt verticalAlignment = VerticalAlignemnt.Bottom;
            var overlayText = new OverlayText
            {
                Text = cameraName,
                Location = new Location { X = 0, Y = 0, HorizontalAlignemnt = HorizontalAlignemnt.Left, VerticalAlignemnt = verticalAlignment },
                Background = new Background { Color = _background, Border = new Border(3), Enabled = true},
                Font = new Font { FontFile = new FileInfo(_fontSelector.GetFontFile(cameraName).FontFile), Size = CalculateFontSize(), Color = Color.White },
            };
            return overlayText;
        }

        private int CalculateFontSize()
        {
            // Scales text with the output resolution: SD 12, HD 20, FullHD 26, UHD4k 34; any other
            // value gets the FullHD size of 26.
            switch (_exportJobData.ExportData.VideoClipMergedFormatData.SelectedResolution)
            {
                case Resolutions.FullHD:
                    return 26;
                case Resolutions.HD:
                    return 20;
                case Resolutions.UHD4k:
                    return 34;
                case Resolutions.SD:
                    return 12;
                default:
                    return 26;
            }
        }
    }

    /// <summary>
    /// Static ConvertOption overloads translate stored option enums into export enums, and those
    /// into MergeTool settings; each unmatched value maps to a fixed default instead of throwing.
    /// For example, OptionExportMergeFpsType.Fps24 becomes FramesPerSecond.fps24, which then
    /// becomes 24.
    /// </summary>
    public class MergeOptions
    {
        // Converts a FramesPerSecond enum to its corresponding integer value for frames per second.
        public static int ConvertOption(FramesPerSecond fps)
        {
            switch (fps)
            {
                case FramesPerSecond.fps15:
                    return 15;
                case FramesPerSecond.fps24:
                    return 24;
                case FramesPerSecond.fps30:
                    return 30;
                case FramesPerSecond.fps60:
                    return 60;
                default:
                    return 30; // Default fallback if an invalid FPS option is provided.
            }
        }

        // Converts a Resolutions enum to its corresponding ResolutionPreset value for merging.
        public static VideoOS.MergeTool.Options.ResolutionPreset ConvertOption(Resolutions resolution)
        {
            switch (resolution)
            {
                case Resolutions.HD:
                    return VideoOS.MergeTool.Options.ResolutionPreset.HD;
                case Resolutions.FullHD:
                    return VideoOS.MergeTool.Options.ResolutionPreset.FullHD;
                case Resolutions.UHD4k:
                    return VideoOS.MergeTool.Options.ResolutionPreset.UHD4k;
                case Resolutions.SD:
                    return VideoOS.MergeTool.Options.ResolutionPreset.SD;
                default:
                    return VideoOS.MergeTool.Options.ResolutionPreset.FullHD; // Default fallback.
            }
        }

        // Converts a MergedMediaOutputType enum to its corresponding MediaFormat value.
        public static VideoOS.MergeTool.Options.MediaFormat ConvertOption(MergedMediaOutputType mergedMediaOutputType)
        {
            switch (mergedMediaOutputType)
            {
                case MergedMediaOutputType.MKV:
                    return VideoOS.MergeTool.Options.MediaFormat.MKV;
                case MergedMediaOutputType.MP4:
                    return VideoOS.MergeTool.Options.MediaFormat.MP4;
                default:
                    return VideoOS.MergeTool.Options.MediaFormat.MP4; // Default fallback.
            }
        }

        // Converts an OptionExportMergeFpsType enum to its corresponding FramesPerSecond value.
        public static FramesPerSecond ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportMergeFpsType optionIdEnum)
        {
            switch (optionIdEnum)
            {
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeFpsType.Fps15:
                    return FramesPerSecond.fps15;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeFpsType.Fps24:
                    return FramesPerSecond.fps24;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeFpsType.Fps30:
                    return FramesPerSecond.fps30;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeFpsType.Fps60:
                    return FramesPerSecond.fps60;
                default:
                    return FramesPerSecond.fps30; // Default fallback.
            }
        }

        // Converts an OptionExportMergeFormatType enum to its corresponding MergedMediaOutputType value.
        public static MergedMediaOutputType ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportMergeFormatType optionIdEnum)
        {
            // Any value other than MKV yields MP4.
            if (optionIdEnum == VideoOS.Common.SharedComponent.Options.OptionExportMergeFormatType.MKV)
            {
                return MergedMediaOutputType.MKV;
            }
            else
            {
                return MergedMediaOutputType.MP4;
            }
        }

        // Converts an OptionExportMergeResolutionType enum to its corresponding Resolutions value.
        public static Resolutions ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportMergeResolutionType optionIdEnum)
        {
            switch (optionIdEnum)
            {
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeResolutionType.SD:
                    return Resolutions.SD;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeResolutionType.HD:
                    return Resolutions.HD;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeResolutionType.FullHD:
                    return Resolutions.FullHD;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeResolutionType.UHD4K:
                    return Resolutions.UHD4k;
                default:
                    return Resolutions.FullHD; // Default fallback.
            }
        }

        // Converts an OptionExportMergeQualityType enum to its corresponding CRFPreset value.
        public static CRFPreset ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportMergeQualityType optionIdEnum)
        {
            // Any value other than the four listed reaches the default case and gives
            // CRFPreset.Medium.
            switch (optionIdEnum)
            {
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeQualityType.Lowest:
                    return CRFPreset.Lowest;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeQualityType.Low:
                    return CRFPreset.Low;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeQualityType.High:
                    return CRFPreset.High;
                case VideoOS.Common.SharedComponent.Options.OptionExportMergeQualityType.Highest:
                    return CRFPreset.Highest;
                default:
                    return CRFPreset.Medium; // Default fallback.
            }
        }

        // Converts an OptionExportVideoClipType enum to its corresponding MergedMediaFormat value.
        public static MergedMediaFormat ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportVideoClipType optionIdEnum)
        {
            // Any value other than Video yields VideoAudio.
            if (optionIdEnum == VideoOS.Common.SharedComponent.Options.OptionExportVideoClipType.Video)
            {
                return MergedMediaFormat.VideoOnly;
            }
            else
            {
                return MergedMediaFormat.VideoAudio;
            }
        }

        // Converts an OptionExportMergeSequenceType enum to its corresponding SequenceType value.
        public static SequenceType ConvertOption(VideoOS.Common.SharedComponent.Options.OptionExportMergeSequenceType optionIdEnum)
        {
            // Any value other than Adaptive yields Sequential, which CreateMergeJob turns into a
            // concatenating merger.
            if (optionIdEnum == VideoOS.Common.SharedComponent.Options.OptionExportMergeSequenceType.Adaptive)
            {
                return SequenceType.Adaptive;
            }
            else
            {
                return SequenceType.Sequential;
            }
        }

        // Converts CRFPreset value to its corresponding ConstantRateFactor value.
        public static VideoOS.MergeTool.Options.H264.ConstantRateFactor ConvertH264Option(CRFPreset crfPreset)
        {
            switch (crfPreset)
            {
                case CRFPreset.Highest:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.HighestPreset;
                case CRFPreset.High:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.HighPreset;
                case CRFPreset.Medium:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.MediumPreset;
                case CRFPreset.Low:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.LowPreset;
                case CRFPreset.Lowest:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.LowestPreset;
                default:
                    return VideoOS.MergeTool.Options.H264.ConstantRateFactor.MediumPreset; // Default fallback.
            }
        }
    }
}
