/*
 * Exposes the notification contract as one concurrently used WCF service instance that only passes
 * its dependencies to the base class.
 */
using System.ServiceModel;
using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.EventServer.GisMap.WebService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode     = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false)]
    public class GisNotificationCommand : GisCommandBase, IGisNotificationCommand
    {
        /// <summary>
        /// Empty operation that returns at once.
        /// </summary>
        public void Dummy()
        {
        }

        public GisNotificationCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec) :
            base(serviceContainer, mapRequestsPerSec)
        {
        }
    }
}
