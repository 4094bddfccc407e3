using System;

namespace VideoOS.Central.Shared.Alarm
{
    /// <summary>
    /// Information about a bookmark, either the client has requested the bookmark or a bookmark was created in live monitoring (actually in the rule engine)
    /// </summary>
    [Serializable]
    public class Bookmark
    {
        private DateTime _dateTime;
        private string _createdBy;

        /// <summary>
        /// The time is kept as given; ToString converts it to local time for display.
        /// </summary>
        public Bookmark(DateTime dateTime)
        {
            _dateTime = dateTime;
            _createdBy = "";
        }

        public DateTime Time
        {
            get { return _dateTime; }
        }

        public string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        public override string ToString()
        {
            string createdBy = "";
            // A null creator is not equal to "", so it still adds the "by:" suffix.
            if (_createdBy != "")
                createdBy = "  by:" + _createdBy;

            // Milliseconds are appended without padding, so 5 ms shows as ".5" and not ".005".
            return _dateTime.ToLocalTime().ToLongTimeString() + "." + _dateTime.Millisecond + createdBy;
        }
    }
}
