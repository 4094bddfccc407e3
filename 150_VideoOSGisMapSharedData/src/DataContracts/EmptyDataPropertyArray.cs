/*
 * Memberless contract type, listed among the known types that DataProperty.Value may hold.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "EmptyDataPropertyArray", Namespace = GisMapCommand.NS)]
    public class EmptyDataPropertyArray
    {
    }
}
