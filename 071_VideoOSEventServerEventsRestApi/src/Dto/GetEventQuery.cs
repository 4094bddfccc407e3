/*
 * Query parameters for fetching one event: only the include option.
 */
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventQuery : GetQueryWithInclude<GetEventIncludeQueryParameter>
    {
    }
}
