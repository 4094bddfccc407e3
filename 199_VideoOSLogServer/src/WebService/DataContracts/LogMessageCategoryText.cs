/*
 * One display text for a category, paired with the language code it is written in.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LogMessageCategoryText
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
