using System;

namespace VideoOS.Common.AlertAPI
{
    /// <summary>
    /// An alert that the Transact server keeps beside a receipt line (the Xml column of its generic XML info), read back
    /// by <see cref="AlertSerializer"/>. The receipt cache orders and finds its lines by the alert's time stamp.
    /// </summary>
    [Serializable]
    public class Alert
    {
        /// <summary>
        /// When the alert was raised (UTC, as the server stores it).
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
