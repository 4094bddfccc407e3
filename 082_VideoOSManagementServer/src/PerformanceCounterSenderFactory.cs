/*
 * Picks the sender for a performance state rule by its rule type. Types listed in
 * PerformanceStateRuleConfigType.TriggeredByManagementServer go to the server sender, and every
 * other type goes to the data collector sender. Both senders are created once per factory and
 * reused on every call.
 */
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    internal class PerformanceCounterSenderFactory: IPerformanceCounterSenderFactory
    {
        private ServerPerformanceCounterUpdateSender _serverPerformanceCounterUpdateSender = new ServerPerformanceCounterUpdateSender();
        private DatacollectorPerformanceCounterUpdateSender _datacollectorPerformanceCounterUpdateSender = new DatacollectorPerformanceCounterUpdateSender();
        
        public IPerformanceCounterUpdateSender GetSender(int ruleType)
        {

            if (PerformanceStateRuleConfigType.TriggeredByManagementServer.Contains(ruleType))
            {
                return _serverPerformanceCounterUpdateSender;
            }
            else
            {
                return _datacollectorPerformanceCounterUpdateSender;
            }
        }
    }
}
