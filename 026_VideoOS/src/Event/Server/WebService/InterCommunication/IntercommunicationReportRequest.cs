/*
 * Data contract for a report request, carrying a report type, an interval and optional data.
 * Unknown incoming members are kept in ExtensionData.
 */
namespace VideoOS.Event.Server.WebService.InterCommunication
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The namespace matches the other inter-communication contracts, so all of them serialize
    /// under the same XML namespace.
    /// </summary>
    [DataContractAttribute(Name = "IntercommunicationReportRequest", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportRequest : IExtensibleDataObject
    {
        private ExtensionDataObject _extensionData;

        [DataMemberAttribute()]
        public string ReportType
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public int Interval
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Data
        {
            get;
            set;
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// The serializer does not call this constructor when deserializing, so the properties then
        /// come only from the message.
        /// </summary>
        public IntercommunicationReportRequest(string reportType, int interval)
        {
            ReportType = reportType;
            Interval = interval;
        }
        /// <summary>
        /// The three-argument constructor chains to the two-argument one, then sets Data, which
        /// otherwise stays null.
        /// </summary>
        public IntercommunicationReportRequest(string reportType, int interval, string data) : this(reportType, interval)
        {
            Data = data;
        }
    }
}
