/*
 * One display text for a source type, paired with the language code it is written in.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LogMessageSourceTypeText
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
