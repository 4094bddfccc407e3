namespace VideoOS.Common.Proxy.Recorder.Status2
{
    /// <summary>
    /// A metadata pair of an <see cref="EventStatus"/>.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class KeyValue
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
