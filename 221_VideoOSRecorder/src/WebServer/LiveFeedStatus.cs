using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using VideoOS.Common.Integration.Media;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Class LiveFeedStatus.
    /// </summary>
    internal sealed class LiveFeedStatus
    {
        /// <summary>
        /// Struct StatusTypeValuePair
        /// </summary>
        private struct StatusTypeValuePair
        {
            private string _statusId;
            private string _value;

            /// <summary>
            /// Gets the type of the status.
            /// </summary>
            /// <value>The type of the status.</value>
            public string StatusId => _statusId;

            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <value>The value.</value>
            public string Value => _value;

            public StatusTypeValuePair(string statusId, string value)
            {
                _statusId = statusId;
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public DateTime Time { get; set; }
        /// <summary>
        /// Gets or sets the state of the camera live feed.
        /// </summary>
        /// <value>The state of the camera live feed.</value>
        public TristateBool CameraLiveFeedStarted { get; set; }

        /// <summary>
        /// Gets or sets the state of the motion.
        /// </summary>
        /// <value>The state of the motion.</value>
        public TristateBool Motion { get; set; }

        /// <summary>
        /// Gets or sets the state of the recording.
        /// </summary>
        /// <value>The state of the recording.</value>
        public TristateBool Recording { get; set; }

        /// <summary>
        /// Gets or sets the state of the event notification.
        /// </summary>
        /// <value>The state of the event notification.</value>
        public TristateBool EventNotification { get; set; }


        /// <summary>
        /// Gets or sets the state of the camera connection lost.
        /// </summary>
        /// <value>The state of the camera connection lost.</value>
        public TristateBool CameraConnectionLost { get; set; }


        /// <summary>
        /// Gets or sets the live restricted.
        /// </summary>
        /// <value>The live restricted.</value>
        public TristateBool LiveRestricted { get; set; }

        /// <summary>
        /// Gets or sets the state of the database error.
        /// </summary>
        /// <value>The state of the database error.</value>
        public TristateBool DatabaseError { get; set; }

        /// <summary>
        /// Gets or sets the state of the client feed stopped.
        /// </summary>
        /// <value>The state of the client feed stopped.</value>
        public TristateBool ClientFeedStopped { get; set; }

        /// <summary>
        /// Gets or sets the stream status sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        public int SequenceNumber { get; set; }

        // status types that are changed only once we keep track of old values
        private TristateBool PreviousCameraLiveFeedStarted;
        /// <summary>
        /// Each Previous* field holds the last value sent to the client, so UpdateStatus can report
        /// only the fields that changed. EventNotification, DatabaseError and ClientFeedStopped
        /// have no Previous* field and are never changed by UpdateStatus.
        /// </summary>
        private TristateBool PreviousMotion;
        private TristateBool PreviousRecording;
        private TristateBool PreviousCameraConnectionLost;
        private TristateBool PreviousLiveRestricted;

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveFeedStatus"/> class.
        /// </summary>
        /// <param name="status">The initial value.</param>
        /// <exception cref="System.ArgumentNullException">status</exception>
        public LiveFeedStatus(LiveFeedStatus status)
        {
            // Copying an existing status keeps its current values and sequence number, but the
            // change tracking starts over. The next UpdateStatus will therefore report every
            // tracked field again.
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            Time = status.Time;

            CameraLiveFeedStarted = status.CameraLiveFeedStarted;
            Motion = status.Motion;
            Recording = status.Recording;
            EventNotification = status.EventNotification;
            CameraConnectionLost = status.CameraConnectionLost;
            LiveRestricted = status.LiveRestricted;
            DatabaseError = status.DatabaseError;
            ClientFeedStopped = status.ClientFeedStopped;
            PreviousCameraLiveFeedStarted = TristateBool.NotSet;
            PreviousMotion = TristateBool.NotSet;
            PreviousRecording = TristateBool.NotSet;
            PreviousCameraConnectionLost = TristateBool.NotSet;
            PreviousLiveRestricted = TristateBool.NotSet;
            SequenceNumber = status.SequenceNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveFeedStatus"/> class.
        /// </summary>
        /// <param name="time">The time.</param>
        public LiveFeedStatus(DateTime time)
        {
            Time = time;
            CameraLiveFeedStarted = TristateBool.NotSet;
            Motion = TristateBool.NotSet;
            Recording = TristateBool.NotSet;
            EventNotification = TristateBool.NotSet;
            CameraConnectionLost = TristateBool.NotSet;
            LiveRestricted = TristateBool.NotSet;
            DatabaseError = TristateBool.NotSet;
            ClientFeedStopped = TristateBool.NotSet;

            PreviousCameraLiveFeedStarted = TristateBool.NotSet;
            PreviousMotion = TristateBool.NotSet;
            PreviousRecording = TristateBool.NotSet;
            PreviousCameraConnectionLost = TristateBool.NotSet;
            PreviousLiveRestricted = TristateBool.NotSet;
        }

        /// <summary>
        /// Initialize the status object for composing output, create an initial qualifier with all idle/shared data set.
        /// </summary>
        public void Start()
        {
            // These are the default values for a newly started feed. Every field is set rather
            // than NotSet, so the next GetBytes call writes a status item for each of the eight
            // ids.
            CameraLiveFeedStarted = TristateBool.True;
            CameraConnectionLost = TristateBool.False;
            LiveRestricted = TristateBool.False;
            Recording = TristateBool.False;
            Motion = TristateBool.False;
            EventNotification = TristateBool.False;
            DatabaseError = TristateBool.False;
            ClientFeedStopped = TristateBool.False;

            // Resetting the Previous* fields makes the first UpdateStatus after Start report all
            // five tracked fields, even when the device state matches these defaults.
            PreviousCameraLiveFeedStarted = TristateBool.NotSet;
            PreviousMotion = TristateBool.NotSet;
            PreviousRecording = TristateBool.NotSet;
            PreviousCameraConnectionLost = TristateBool.NotSet;
            PreviousLiveRestricted = TristateBool.NotSet;

            // Every change to the packaged state raises SequenceNumber by one, so clients can tell
            // one status message from the next.
            SequenceNumber++;
        }

        /// <summary>
        /// Updates the display status.
        /// </summary>
        /// <param name="state">The new state.</param>
        public void UpdateStatus(DeviceState state)
        {
            // A null device state is treated as a full restart of the status, not as "nothing
            // changed".
            if (state == null)
            {
                Start();
                return;
            }

            Time = state.Time;
            // The comparison depends on TristateBool.True casting to 1 and False to 0. NotSet must
            // cast to neither, so that the first update after a reset always counts as a change.
            // Example: with Previous at NotSet and IsFeedStarted false, the values differ and the
            // item is sent as 0.
            if ((int)PreviousCameraLiveFeedStarted != (state.IsFeedStarted ? 1 : 0))
            {
                CameraLiveFeedStarted = state.IsFeedStarted ? TristateBool.True : TristateBool.False;
                PreviousCameraLiveFeedStarted = CameraLiveFeedStarted;
            }
            else
            {
                // An unchanged value becomes NotSet, and GetOutputFormat leaves NotSet fields out.
                // A field therefore only holds a value for the one update in which it changed.
                CameraLiveFeedStarted = TristateBool.NotSet;
            }

            if ((int)PreviousCameraConnectionLost != (state.IsConnectionBroken ? 1 : 0))
            {
                CameraConnectionLost = state.IsConnectionBroken ? TristateBool.True : TristateBool.False;
                PreviousCameraConnectionLost = CameraConnectionLost;
            }
            else
            {
                CameraConnectionLost = TristateBool.NotSet;
            }

            if ((int)PreviousRecording != (state.IsRecording ? 1 : 0))
            {
                Recording = state.IsRecording ? TristateBool.True : TristateBool.False;
                PreviousRecording = Recording;
            }
            else
            {
                Recording = TristateBool.NotSet;
            }

            if ((int)PreviousMotion != (state.IsInMotion ? 1 : 0))
            {
                Motion = state.IsInMotion ? TristateBool.True : TristateBool.False;
                PreviousMotion = Motion;
            }
            else
            {
                Motion = TristateBool.NotSet;
            }

            if ((int)PreviousLiveRestricted != (state.IsLiveRestricted ? 1 : 0))
            {
                LiveRestricted = state.IsLiveRestricted ? TristateBool.True : TristateBool.False;
                PreviousLiveRestricted = LiveRestricted;
            }
            else
            {
                LiveRestricted = TristateBool.NotSet;
            }

            // The sequence number goes up even when nothing changed and no items will be written.
            SequenceNumber++;
        }

        /// <summary>
        /// Unlike UpdateStatus, this sets all five tracked fields whatever they held before, and it
        /// records them as the new baseline. EventNotification, DatabaseError and ClientFeedStopped
        /// are left as they were.
        /// </summary>
        public void SetFullStatus(DeviceState state)
        {
            if (state == null)
            {
                Start();
                return;
            }
            Time = state.Time;
            CameraLiveFeedStarted = state.IsFeedStarted ? TristateBool.True : TristateBool.False;
            PreviousCameraLiveFeedStarted = CameraLiveFeedStarted;
            CameraConnectionLost = state.IsConnectionBroken ? TristateBool.True : TristateBool.False;
            PreviousCameraConnectionLost = CameraConnectionLost;
            Recording = state.IsRecording ? TristateBool.True : TristateBool.False;
            PreviousRecording = Recording;
            Motion = state.IsInMotion ? TristateBool.True : TristateBool.False;
            PreviousMotion = Motion;
            LiveRestricted = state.IsLiveRestricted ? TristateBool.True : TristateBool.False;
            PreviousLiveRestricted = LiveRestricted;
            SequenceNumber++;
        }
        /// <summary>
        /// Gets the output format.
        /// </summary>
        /// <returns>List&lt;StatusTypeValuePair&gt;.</returns>
        private List<StatusTypeValuePair> GetOutputFormat()
        {
            List<StatusTypeValuePair> list = new List<StatusTypeValuePair>();

            // Status ids are the wire values that clients read. Id 7 is not produced here. The
            // order of these checks fixes the order of the statusitem elements in the output.
            if (CameraLiveFeedStarted != TristateBool.NotSet)
            {
                // Values are sent as the strings "1" and "0". NotSet fields are left out entirely
                // rather than sent.
                list.Add(new StatusTypeValuePair("1", (CameraLiveFeedStarted == TristateBool.True) ? "1" : "0"));
            }

            if (Motion != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("2", (Motion == TristateBool.True) ? "1" : "0"));
            }

            if (Recording != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("3", (Recording == TristateBool.True) ? "1" : "0"));
            }

            if (EventNotification != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("4", (EventNotification == TristateBool.True) ? "1" : "0"));
            }

            if (CameraConnectionLost != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("5", (CameraConnectionLost == TristateBool.True) ? "1" : "0"));
            }

            if (DatabaseError != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("6", (DatabaseError == TristateBool.True) ? "1" : "0"));
            }

            if (LiveRestricted != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("8", (LiveRestricted == TristateBool.True) ? "1" : "0"));
            }

            if (ClientFeedStopped != TristateBool.NotSet)
            {
                list.Add(new StatusTypeValuePair("100", (ClientFeedStopped == TristateBool.True) ? "1" : "0"));
            }

            return list;
        }

        /// <summary>
        /// Logs a description of the status type.
        /// </summary>
        /// <returns>System.String.</returns>
        public string LogDescription()
        {
            // An empty list gives an empty string. Otherwise the result reads like "Status: 1=1
            // 2=0 (CameraLiveFeedStarted Motion )".
            string s = String.Empty;
            List<StatusTypeValuePair> formatList = GetOutputFormat();
            if (formatList.Count > 0)
            {
                s = "Status:";
                string ss = String.Empty;
                foreach (StatusTypeValuePair pair in formatList)
                {
                    // An id with no case below is logged as "???". This switch must be kept in
                    // step with the ids in GetOutputFormat.
                    string type = "???";
                    switch (pair.StatusId)
                    {
                        case "1":
                            type = "CameraLiveFeedStarted";
                            break;
                        case "2":
                            type = "Motion";
                            break;
                        case "3":
                            type = "Recording";
                            break;
                        case "4":
                            type = "EventNotification";
                            break;
                        case "5":
                            type = "CameraConnectionLost";
                            break;
                        case "6":
                            type = "DatabaseError";
                            break;
                        case "8":
                            type = "LiveRestricted";
                            break;
                        case "100":
                            type = "ClientFeedStopped";
                            break;
                        default:
                            break;
                    }

                    ss = ss + type + " ";
                    // Each entry adds " id=value" to the line, while the readable names are
                    // collected separately and added in brackets at the end.
                    s = s + " " + pair.StatusId + "=" + pair.Value;
                }
                s = s + " (" + ss + ")";
            }

            return s;
        }

        /// <summary>
        /// Gets the status byte representation to be send to the client.
        /// </summary>
        /// <returns>System.Byte[].</returns>
        public byte[] GetBytes()
        {
            MemoryStream ms = new MemoryStream();
            // The XmlTextWriter writes into a MemoryStream using UTF-8 with a byte order mark,
            // which is why the preamble is skipped below.
            XmlTextWriter xmlOut = new XmlTextWriter(ms, Encoding.UTF8);
            // The output shape is livepackage > status > statustime and a list of statusitem
            // elements.
            xmlOut.WriteStartDocument();

            // livepackage is root
            xmlOut.WriteStartElement("livepackage");

            // status section contains statustime and statusitem
            xmlOut.WriteStartElement("status");
            // write status time as unix time
            xmlOut.WriteElementString("statustime", ConvertEpochTime.DateTime2EpochTime(Time).ToString(CultureInfo.InvariantCulture));

            // write statusitems block
            List<StatusTypeValuePair> list = GetOutputFormat();
            foreach (StatusTypeValuePair pair in list)
            {
                xmlOut.WriteStartElement("statusitem");
                xmlOut.WriteAttributeString("id", pair.StatusId);
                xmlOut.WriteAttributeString("value", pair.Value);
                xmlOut.WriteEndElement();
            }

            // close statusitems
            xmlOut.WriteEndElement();

            // close status
            xmlOut.WriteEndElement();

            xmlOut.WriteEndDocument();

            // The blank line after the document is part of the bytes sent, so the client can find
            // where each message ends.
            xmlOut.WriteWhitespace("\r\n\r\n");

            // The writer must be flushed before the stream length is read. Without it, buffered
            // XML would be missing from the copy.
            xmlOut.Flush();

            // The UTF-8 preamble is removed so that the bytes sent start directly with the XML
            // declaration. Example: with a 3-byte preamble and a stream of 200 bytes, 197 bytes
            // are returned.
            int preambleCount = Encoding.UTF8.GetPreamble().Length;

            byte[] destBuffer = new byte[ms.Length - preambleCount];
            ms.Position = preambleCount;
            ms.Read(destBuffer, 0, destBuffer.Length);

            xmlOut.Close();

            return destBuffer;
        }
    }
}
