namespace VideoOS.ConfigurationAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A method that InvokeMethod accepts, as GetMethodInfos lists it.
    /// </summary>
    [DataContract]
    public class MethodInfo
    {
        [DataMember]
        public byte[] Bitmap { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string MethodId { get; set; }

        [DataMember]
        public string TranslationId { get; set; }
    }
}
