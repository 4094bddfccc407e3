/*
 * Request that registers a batch of message categories together with their language texts.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract]
    public class RegisterCategoryParams
    {
        [DataMember]
        public IEnumerable<LogMessageCategory> Categories { get; set; }
    }
}
