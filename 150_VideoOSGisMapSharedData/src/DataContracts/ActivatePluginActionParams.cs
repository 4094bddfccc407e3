/*
 * Serializable request carrying two Guid values, Id and Kind, plus a string ActionId, sent under
 * GisMapCommand.NS with an explicit contract name.
 */
using System.Runtime.Serialization;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "ActivatePluginActionParams", Namespace = GisMapCommand.NS)]
    public class ActivatePluginActionParams : ParamsRespBase
    {
        [DataProperty()]
        public Guid Id { get; set; }

        [DataProperty()]
        public Guid Kind { get; set; }

        [DataProperty()]
        public string ActionId { get; set; }
    }
}
