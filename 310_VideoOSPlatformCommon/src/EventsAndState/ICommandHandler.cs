/*
 * Contract for sending a command and awaiting its JSON reply. The string processor for outgoing
 * messages is supplied separately through a setter.
 */
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Common.WebSockets;

using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal interface ICommandHandler
    {
        void SetOutgoingMessageProcessor(IMessageProcessor<string> outgoingMessageProcessor);

        Task<JObject> SendCommand(ICommand command, CancellationToken cancellationToken);
    }
}
