using System;
using System.Drawing;
using System.Collections.Generic;

using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common.Client
{
    /// <summary>
    /// Contract between the SmartWall handling and a single alarm matrix view item control.
    /// </summary>
    public interface AlarmMatrixViewItemUserControlInterface
    {
        Guid LiveWindowId
        {
            get;
        }
        Guid PlaybackWindowId
        { 
            get;
        }

        AlarmMatrixItemOrientation Orientation
        {
            get;
        }

        int AlarmListHeight
        {
            get;
        }

        /// <summary>
        /// Occures when alarm item finish to loop through all alarms that could be displayed
        /// </summary>
        event EventHandler LoopEnded;

        /// <summary>
        /// Occures when initialization is complete
        /// </summary>
        event EventHandler InitializeComplete;

        /// <summary>
        /// Occures when alarm matrix is closing
        /// </summary>
        event EventHandler Closing;

        /// <summary>
        /// Occures when alarm matrix wants to be removed from SmartWall
        /// </summary>
        event EventHandler AlarmCloseRequest;

        /// <summary>
        /// Used to retrieve plugin settings that is required to be used for AlarmMatrixViewItemUserControl 
        /// </summary>
        void SetPluginSettings(int BorderWidth, bool FlashEnabled, Color BorderPrimaryColor, Color BorderAlternatingColor);

        /// <summary>
        /// Used to retrieve SmartWall View item properties that is required to be used for AlarmMatrixViewItemUserControl
        /// </summary>
        void SetViewItemProperties(AlarmMatrixItemOrientation Orientation, int AlarmListHeight, bool ForceUIUpdate = false);

        /// <summary>
        /// Shows alarm, either by adding to queue and the waiting for previous alarm has been shown loopInterval or
        /// overriding alarm if new alarm has a higher priority.
        /// </summary>
        void ShowAlarm(DisplaySettings settings, Guid alarmId, string alarmSourceName, DateTime alarmTimeStamp);

        /// <summary>
        /// Clears all alarms
        /// </summary>
        void ClearAll();

        /// <summary>
        /// Removes an alarm if it's currently displayed or if it's about to display it
        /// </summary>
        void RemoveAlarm(Guid AlarmId);

        /// <summary>
        /// Adds a range of alarms to list of alarms
        /// </summary>
        void AlarmListAddRange(SynchronizedCollection<Alarm> alarms);
    }

    /// <summary>
    /// Value passed to ShowAlarm describing what to show for one alarm.
    /// </summary>
    public struct DisplaySettings
    {
        public List<FQID> Livecameras;
        public List<FQID> Playbackcameras;
        public DateTime BeginTime;
        public DateTime EndTime;
        public AlarmMatrixItemOrientation Orientation;
        /// <summary>
        /// Nullable so a caller can leave it unset.
        /// </summary>
        public int? PreAlermBuffer;
        public int? LoopInterval;
    }
}
