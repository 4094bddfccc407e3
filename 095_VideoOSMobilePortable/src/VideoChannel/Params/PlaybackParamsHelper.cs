using System;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Logger = VideoOS.Mobile.Portable.Log.Logger;
using LogContent = VideoOS.Mobile.Portable.Log.LogContent;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Class to extract and compose playback request parameters.
    /// </summary>
    public class PlaybackParamsHelper
    {
        /// <summary>
        /// Marks which parameters has been set.
        /// </summary>
        [Flags]
        public enum ParamMask : uint
        {
            /// <summary>No parameter has been set</summary>
            Nothing = 0x00000000,

            /// <summary>Speed property has been set</summary>
            Speed = 0x00000001,

            /// <summary>SeekType property has been set</summary>
            SeekType = 0x00000002,

            /// <summary>Time property has been set</summary>
            Time = 0x00000004,

            /// <summary>Blocking property has been set</summary>
            Blocking = 0x00000008,

            /// <summary>ControllerId property has been set</summary>
            ControllerId = 0x00000010,

            /// <summary>InvestigationId property has been set</summary>
            InvestigationId = 0x00000020,

            /// <summary>TimeSpan property has been set</summary>
            TimeSpan = 0x00000040,

            /// <summary>Force Playback From Export - make request connect to export database, not system rec. serv. database </summary>
            ForcePlaybackFromExport = 0x00000080,

            /// <summary>Start time for search range</summary>
            TimeRangeBegin = 0x00000100,

            /// <summary>End time for search range</summary>
            TimeRangeEnd = 0x00000200,

            /// <summary>Combination of required parameters for request</summary>
            RequestMandatory = Time,

            /// <summary>Combination of changeable - (and/or, used, when optional) parameters for request</summary>
            ChangePosible = Speed | SeekType | Time | Blocking,

            /// <summary>Combination of changeable - (and/or, used, when optional) parameters for request</summary>
            SeekTypeAndTime = SeekType | Time,

            /// <summary>Combination of request for thumbnail by time action</summary>
            GetThumnailByTimePossible = SeekTypeAndTime | TimeSpan,
            
            /// <summary>Combination of request for thumbnail from export action</summary>
            GetThumbnailFromExportPossible = GetThumnailByTimePossible | InvestigationId,

            /// <summary>Combination of search range mandatory parameters for request</summary>
            TimeRangeMandatory = TimeRangeBegin | TimeRangeEnd,

            /// <summary>Combination of all parameters</summary>
            All = Speed | SeekType | Time | Blocking
                | ControllerId | InvestigationId
                | TimeSpan | ForcePlaybackFromExport
                | TimeRangeBegin | TimeRangeEnd,
        }

        /// <summary>
        /// Specifies type of seek operation
        /// </summary>
        public enum SeekType
        {
            /// <summary>Not valid value</summary>
            Nothing,

            /// <summary>Begining of database</summary>
            [Description("DbStart")] DatabaseStart,

            /// <summary>End of database</summary>
            [Description("DbEnd")] DatabaseEnd,
            
            /// <summary>Previous sequence</summary>
            [Description("PrevSeq")] SequencePrevious,

            /// <summary>Next sequence</summary>
            [Description("NextSeq")] SequenceNext,

            /// <summary>Previous frame</summary>
            [Description("PrevFrame")] FramePrevious,

            /// <summary>Next frame</summary>
            [Description("NextFrame")] FrameNext,

            /// <summary>Exact time</summary>
            [Description("Time")] Time,

            /// <summary>Time or before</summary>
            [Description("TimeOrBefore")] TimeOrBefore,

            /// <summary>Time or after</summary>
            [Description("TimeOrAfter")] TimeOrAfter,

            /// <summary>Time or limit before</summary>
            [Description("TimeBefore")] TimeBefore,

            /// <summary>Time or limit after</summary>
            [Description("TimeAfter")] TimeAfter,

            /// <summary>Frame nearest to a time</summary>
            [Description("Nearest")] Nearest,

            /// <summary>Any frame at a time (the source picks the nearest)</summary>
            [Description("Any")] Any,

            /// <summary>Time of a synchronized playback group</summary>
            [Description("SyncPlayback")] SyncPlayback,

            /// <summary>Sequences after a time</summary>
            [Description("Forward")] Forward,

            /// <summary>Start of playback in the direction of the speed</summary>
            [Description("PlaybackStart")] PlaybackStart,

            /// <summary>Start of a forward stream</summary>
            [Description("StartStream")] StartStream,

            /// <summary>Start of a reverse stream</summary>
            [Description("StartReverseStream")] StartReverseStream,

            /// <summary>First frame after a time</summary>
            [Description("SeekAfter")] SeekAfter,

            /// <summary>Last frame before a time</summary>
            [Description("SeekBefore")] SeekBefore,

            /// <summary>Frame closest to a time</summary>
            [Description("SeekClosest")] SeekClosest,

            /// <summary>Time of a custom playback controller</summary>
            [Description("CustomPlaybackController")] CustomPlaybackController,

            /// <summary>Next key frame</summary>
            [Description("SeekNextKey")] SeekNextKey,

            /// <summary>Previous key frame</summary>
            [Description("SeekPreviousKey")] SeekPreviousKey,

            /// <summary>Next motion</summary>
            [Description("SeekNextMotion")] SeekNextMotion,

            /// <summary>Previous motion</summary>
            [Description("SeekPreviousMotion")] SeekPreviousMotion,

            /// <summary>Time relative to the current one</summary>
            [Description("SeekByTimeRel")] SeekByTimeRel,

            /// <summary>Time of the synchronized playback</summary>
            [Description("SeekByTimeSync")] SeekByTimeSync,

            /// <summary>Key frame at a time</summary>
            [Description("SeekByTimeKey")] SeekByTimeKey,

            /// <summary>Motion at a time</summary>
            [Description("SeekByTimeMotion")] SeekByTimeMotion,
        }
    }
}
