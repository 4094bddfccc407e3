/*
 * One message text, paired with the language code it is written in.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LogMessageText
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string MessageText { get; set; }
    }
}
