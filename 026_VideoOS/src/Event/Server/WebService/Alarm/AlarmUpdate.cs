/*
 * Carries one alarm change record as a WCF data contract: a key and value with the time and author
 * of the change. Each data member is a property over a private field, so serialization reads and
 * writes through these accessors, which add no checks.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// AlarmUpdate
    /// </summary>
    [DataContract(Name = "AlarmUpdate", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmUpdate
    {
        /// <summary>
        /// Backing fields for the four data members. With the parameterless constructor they keep
        /// their defaults: null strings and DateTime.MinValue for the time.
        /// </summary>
        private string _key;
        private string _value;
        private DateTime _time;
        private string _author;


        /// <summary>
        /// No arg constructor
        /// </summary>
        public AlarmUpdate(){}


        /// <summary>
        /// Alarm update
        /// </summary>
        /// <param name="key">key </param>
        /// <param name="value">value</param>
        /// <param name="time">time</param>
        /// <param name="author">author</param>
        public AlarmUpdate(string key, string value, DateTime time, string author)
        {
            // Values are stored as given with no null or range checks. Time keeps whatever
            // DateTimeKind the caller passed.
            _key = key;
            _value = value;
            _time = time;
            _author = author;
        }
        /// <summary>
        /// Key
        /// </summary>
        [DataMember]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Time
        /// </summary>
        [DataMember]
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }
        /// <summary>
        /// Author
        /// </summary>
        [DataMember]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Set and read only through ExtensionData. Nothing else in this class uses it.
        /// </summary>
        private ExtensionDataObject _extensionData;

        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        #endregion
    }
}
