/*
 * Empty response body, which Newtonsoft writes as an empty JSON object.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class ReorderGisMapBuildingLevelsResponse
    {
    }
}
