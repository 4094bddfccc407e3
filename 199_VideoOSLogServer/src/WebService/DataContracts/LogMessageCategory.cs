/*
 * Category definition: a string Id plus its display texts, each tagged with a language code.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class LogMessageCategory
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public IEnumerable<LogMessageCategoryText> LogMessageCategoryTexts { get; set; }
    }
}
