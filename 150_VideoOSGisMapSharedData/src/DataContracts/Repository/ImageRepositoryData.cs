/*
 * File repository entry tagged ImageRepositoryData, with no fields beyond FileRepositoryData's.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Repository
{
    [ClassDataProperty("ImageRepositoryData")]
    public class ImageRepositoryData : FileRepositoryData  {}
}
