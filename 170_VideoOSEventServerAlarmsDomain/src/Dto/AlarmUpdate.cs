namespace VideoOS.EventServer.Alarms.Domain.Dto
{
    using System;
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.Text;
  
    /// <summary>
    /// Class that contains information about an update of a key/value pair in the Alarm
    /// </summary>
    [DataContract(Name = "AlarmUpdate", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class AlarmUpdate
    {
        private string _key;
        private string _value;
        private DateTime _time;
        private string _author;

        /// <summary>
        /// Holds data members received from a newer contract version, so they can be written back
        /// out unchanged on re-serialization.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Create a new instance of AlarmUpdate
        /// </summary>
        public AlarmUpdate()
        {
        }

        /// <summary>
        /// Create a new instance of AlarmUpdate
        /// </summary>
        /// <param name="key">Name of information that has changed</param>
        /// <param name="value">New value of the information</param>
        /// <param name="time">Time when this information was updated</param>
        /// <param name="author">Who updated the information</param>
        public AlarmUpdate(string key, string value, DateTime time, string author)
        {
            _key = key;
            _value = value;
            _time = time;
            _author = author;
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        [DataMember]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the Time.
        /// </summary>
        /// <value>The Time.</value>
        [DataMember]
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>The author.</value>
        [DataMember]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// Gets or sets the ExtensionDataObject.
        /// </summary>
        /// <value>The ExtensionDataObject.</value>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Debugging Display
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string DebuggerDisplay
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("AlarmUpdate.");
                // The "o" round-trip format keeps the full precision and the DateTimeKind offset
                // information of the time.
                sb.Append($" Time: {Time:o}");
                // Doubled braces print literal braces, giving for example "Time: ...; {[ Key;
                // Value}]; Author: ...". Null strings show as "<null>" so they can be told apart
                // from empty ones.
                sb.Append($"; {{[ {Key ?? "<null>"}");
                sb.Append($"; {Value ?? "<null>"}}}]");
                sb.Append($"; Author: {Author ?? "<null>"}");
                return sb.ToString();

            }
        }
    }
}
