using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Corporate;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Event.Server
{
    /// <summary>
    /// The call back into the event server from the Corporate command service skill: triggers an
    /// event, with its metadata, through the command service that the provider hands out.
    /// </summary>
    internal class CommandServiceClient : ICommandServiceClient
    {
        private readonly ICommandServiceProvider _commandServiceProvider;

        public CommandServiceClient(ICommandServiceProvider commandServiceProvider)
        {
            _commandServiceProvider = commandServiceProvider ?? throw new ArgumentNullException(nameof(commandServiceProvider));
        }

        public void EventTriggerWithMetadata(Guid eventId, IReadOnlyDictionary<string, string> metadata)
        {
            var keyValues = metadata?.Select(m => new KeyValue { Key = m.Key, Value = m.Value }).ToArray() ?? new KeyValue[0];
            _commandServiceProvider.GetCommandService().EventTriggerWithMetadata(eventId, keyValues);
        }
    }
}
