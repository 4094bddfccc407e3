using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Configuration of an alarm reason
    /// </summary>
    [DataContract(Name = "AlarmCloseReason", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmReason : IExtensibleDataObject
    {
        /// <summary>
        /// Code (set by operator)
        /// </summary>
        [DataMember]
        public virtual string Code { get; set; }

        /// <summary>
        /// Configured reason as string
        /// </summary>
        [DataMember]
        public virtual string Data { get; set; }


        /// <summary>
        /// HTML comment
        /// </summary>
        [DataMember]
        public virtual string Comment { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"></param>
        /// <param name="data"></param>
        /// <param name="comment"></param>
        public AlarmReason(string code, string data, string comment)
        {
            // There is no parameterless constructor, and DataContractSerializer can still build
            // instances because it skips constructors.
            Code = code;
            Data = data;
            Comment = comment;
        }

        /// <summary></summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
