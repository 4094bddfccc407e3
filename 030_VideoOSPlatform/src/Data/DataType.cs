using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Represents a source of metadata
    /// </summary>
    public class DataType
    {
        /// <summary>Type identifier</summary>
        public Guid Id;

        /// <summary>Type name</summary>
        public string Name;

        /// <summary>
        /// Returns the datatypename.
        /// </summary>
        /// <returns>The name as string.</returns>        
        public override string ToString()
        {
            // Returns null when no name has been set.
            return Name;
        }

        /// <summary>
        /// Dictionary for providing properties related to this datatype.
        /// </summary>
        public Dictionary<string, string> Properties = new Dictionary<string, string>();

        /// <summary>
        /// Sequence type guids
        /// </summary>
        public static class SequenceTypeGuids
        {
            /// <summary>
            /// GUID for RecordingSequence type
            /// </summary>
            public static readonly Guid RecordingSequence = new Guid("F9C62604-D0C5-4050-AE25-72DE51639B14");

            /// <summary>
            /// GUID for MotionSequence type
            /// </summary>
            public static readonly Guid MotionSequence = new Guid("53CB5E33-2183-44bd-9491-8364D2457480");

            /// <summary>
            /// GUID for RecordingWithTriggerSequence type
            /// </summary>
            public static readonly Guid RecordingWithTriggerSequence = new Guid("0601D294-B7E5-4d93-9614-9658561AD5E4");

            /// <summary>
            /// GUID for TimelineRecording type
            /// </summary>
            public static readonly Guid TimelineRecording = new Guid("78289503-CBF4-43be-9DC3-9F34A8B60E6D");

            /// <summary>
            /// GUID for TimelineMotionDetected type
            /// </summary>
            public static readonly Guid TimelineMotionDetected = new Guid("F445CE14-0038-4302-994E-39D99E4C0733");
        }

        /// <summary>
        /// JPEG type guids
        /// </summary>
        public static class JPEGTypeGuids
        {
            /// <summary>
            /// Device Independent Thumbnails - stored jpeg images
            /// </summary>
            public static readonly Guid JPEGDataType = new Guid("F195CCE6-55C2-4531-AE77-B88BC759740F");
        }

        /// <summary>
        /// Timeline information types for GetParameterValue provided by timeline providers.<br/>
        /// Used to extract information about the timeline and populate the timeline view in the Smart Client.
        /// </summary>
        public static class TimeLineInformationTypeGuids
        {
            /// <summary>
            /// GUID for RecordedDataAvailable InformationType.<br/>
            /// InformationType.IntervalList is supported and returns intervals with recordings.<br/>
            /// InformationType.Range is supported and returns the earliest and latest known recording on the provider.<br/>
            /// </summary>
            public static readonly Guid RecordedDataAvailable = new Guid("78289503-CBF4-43be-9DC3-9F34A8B60E6D");

            /// <summary>
            /// GUID for ActivitiesDetected InformationType.<br/>
            /// InformationType.IntervalList is supported and returns intervals with activity.<br/>
            /// InformationType.Range is supported and returns the earliest and latest known activity on the provider.<br/>
            /// </summary>
            public static readonly Guid ActivitiesDetected = new Guid("F445CE14-0038-4302-994E-39D99E4C0733");
        }
    }
}
