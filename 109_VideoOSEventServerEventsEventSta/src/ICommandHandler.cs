/*
 * Contract for sending commands through a settable outgoing string message processor. SendCommand
 * returns the reply as a JObject and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using VideoOS.Common.WebSockets;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal interface ICommandHandler
    {
        void SetOutgoingMessageProcessor(IMessageProcessor<string> outgoingMessageProcessor);

        Task<JObject> SendCommand(ICommand command, CancellationToken cancellationToken);
    }
}
