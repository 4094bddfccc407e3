/*
 * Fields shared by every parsed command; each subclass decides in IsValid whether its arguments
 * are acceptable.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public abstract class CommandBase
    {
        public string Command { get; set; }
        public ulong CommandId { get; set; }
        public abstract bool IsValid();
    }
}
