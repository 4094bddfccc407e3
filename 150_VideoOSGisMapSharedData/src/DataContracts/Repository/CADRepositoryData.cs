/*
 * File repository entry tagged CADRepositoryData that adds nothing to FileRepositoryData.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Repository
{
    [ClassDataProperty("CADRepositoryData")]
    public class CADRepositoryData : FileRepositoryData {}
}
