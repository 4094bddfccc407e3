/*
 * Empty marker put into a DataProperty's Value to stand for one null element of an array of
 * class-data objects.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "NullDataPropertyArray", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class NullDataPropertyArray
    {
        public NullDataPropertyArray()
        {
        }
    }
}
