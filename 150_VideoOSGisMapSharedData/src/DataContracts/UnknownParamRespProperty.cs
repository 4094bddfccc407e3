/*
 * ParamsRespBase subclass marked IUnknownClassData that adds only an UnknownTypeName string.
 */
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts
{
    public class UnknownParamRespProperty : ParamsRespBase, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
