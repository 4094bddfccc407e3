/*
 * Holds the start, end and timestamp of one recorded sequence as DateTime fields, for XML
 * serialization. XmlSerializer reads and writes them as string attributes through TimeConverter.
 * The Get and Set methods work on the DateTime values directly, with no conversion. When text is
 * parsed, start and end are normalized to UTC if they come out as local time; the timestamp is
 * not. A new instance starts with all three at DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;

namespace VideoOS.Platform.SDK.Mobile.MetaChannel
{
    public class Sequence
    {
        #region Public Constants

        /// <summary>
        /// These constants serve as the XmlAttribute names below, so code that reads them gets the
        /// names the serializer actually writes.
        /// </summary>
        public const string StartTimeName = "StartTime";
        public const string EndTimeName = "EndTime";
        public const string TimeStampName = "TimeStamp";

        #endregion

        /// <summary>
        /// Time when sequence start.
        /// </summary>
        [XmlAttribute(AttributeName = StartTimeName)]
        public string StartTime
        {
            // Formatted with ToMilisecString from whatever DateTime is stored, whatever its Kind.
            get { return TimeConverter.ToMilisecString(_startTime); }
            set
            {
                // Parsed first; only a result of Kind Local is converted to UTC. Utc and
                // Unspecified values are kept as parsed.
                _startTime = TimeConverter.FromString(value);
                // Convert to UTC if it's local time.
                if (_startTime.Kind == DateTimeKind.Local)
                {
                    _startTime = _startTime.ToUniversalTime();
                }
            }
        }

        /// <summary>
        /// Get time when sequence starts.
        /// </summary>
        /// <returns>Time converted to date and time.</returns>
        public DateTime GetStartTime()
        {
            return _startTime;
        }

        /// <summary>
        /// Set start time.
        /// </summary>
        /// <param name="startTime"></param>
        public void SetStartTime(DateTime startTime)
        {
            // Stored exactly as given, with no UTC conversion, unlike the string setter.
            _startTime = startTime;
        }

        private DateTime _startTime;

        /// <summary>
        /// Time when sequence ends.
        /// </summary>
        [XmlAttribute(AttributeName = EndTimeName)]
        public string EndTime
        {
            get { return TimeConverter.ToMilisecString(_endTime); }
            set
            {
                // Parsed the same way as StartTime, with local results converted to UTC.
                _endTime = TimeConverter.FromString(value);
                // Convert to UTC if it's local time.
                if (_endTime.Kind == DateTimeKind.Local)
                {
                    _endTime = _endTime.ToUniversalTime();
                }
            }
        }

        /// <summary>
        /// Get sequence end time.
        /// </summary>
        /// <returns>Time when sequence end.</returns>
        public DateTime GetEndTime()
        {
            return _endTime;
        }

        /// <summary>
        /// Set end time.
        /// </summary>
        /// <param name="endTime">Time.</param>
        public void SetEndTime(DateTime endTime)
        {
            // Stored as given, with no UTC conversion.
            _endTime = endTime;
        }

        private DateTime _endTime;

        /// <summary>
        /// TimeStamp is updated with the last time data was written.
        /// </summary>
        [XmlAttribute(AttributeName = TimeStampName)]
        public string TimeStamp
        {
            get { return TimeConverter.ToMilisecString(_timeStamp); }
            // Unlike StartTime and EndTime, a parsed local time is kept as local here.
            set { _timeStamp = TimeConverter.FromString(value); }
        }

        /// <summary>
        /// Get time stamp in date and time format.
        /// </summary>
        /// <returns>Time converted to DateTime</returns>
        public DateTime GetTimeStamp()
        {
            return _timeStamp;
        }

        /// <summary>
        /// Set time stamp.
        /// </summary>
        /// <param name="timeStamp">Current time.</param>
        public void SetTimeStamp(DateTime timeStamp)
        {
            _timeStamp = timeStamp;
        }

        private DateTime _timeStamp;

        /// <summary>
        /// Parameterless constructor for XmlSerializer; all three times start at DateTime.MinValue.
        /// </summary>
        public Sequence()
        {
            InternalInit();
        }

        public Sequence(DateTime startTime, DateTime endTime, DateTime timeStamp)
        {
            InitFrom(startTime, endTime, timeStamp);
        }

        private void InternalInit()
        {
            // MinValue here marks times that have not been set.
            _startTime = _endTime = _timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Init the sequence with time.
        /// </summary>
        /// <param name="startTime">Start time.</param>
        /// <param name="endTime">End time.</param>
        /// <param name="timeStamp">Time stamp.</param>
        public void InitFrom(DateTime startTime, DateTime endTime, DateTime timeStamp)
        {
            // Overwrites all three times as given, with no Kind conversion. The three-argument
            // constructor uses this too.
            _startTime = startTime;
            _endTime = endTime;
            _timeStamp = timeStamp;
        }
    }
}
