/*
 * Contract with one operation that takes no arguments and returns nothing, so any resolving work
 * depends on the implementer's own state.
 */
using VideoOS.Platform.Common;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    internal interface IDataCollectorRegisteredServicesResolver
    {
        void DoResolve();
    }
}
