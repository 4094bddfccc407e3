/*
 * File repository entry tagged ShapeFileRepositoryData that adds nothing to FileRepositoryData.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Repository
{
    [ClassDataProperty("ShapeFileRepositoryData")]
    public class ShapeFileRepositoryData: FileRepositoryData { }
}
