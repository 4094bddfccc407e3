namespace VideoOS.Common
{
    /// <summary>
    /// Base of the status items that a status provider returns from a status session
    /// (<see cref="VideoOS.Common.Integration.IStatusProviderBase.GetStatus"/>): the time of the status.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Xml.Serialization.XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StatusBase
    {
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public System.DateTime Time { get; set; }
    }
}
