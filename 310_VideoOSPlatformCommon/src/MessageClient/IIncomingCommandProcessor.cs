/*
 * A disposable processor of incoming CommandDto messages, with separate events for message, hello
 * and ack command bodies.
 */
using System;
using VideoOS.Common.WebSockets;

namespace VideoOS.Platform.Common.MessageClient;

internal interface IIncomingCommandProcessor : IMessageProcessor<CommandDto>, IDisposable
{
    event EventHandler<MessageCommandBodyDto> MessageReceived;

    event EventHandler<HelloCommandBodyDto> HelloReceived;

    event EventHandler<AckCommandBodyDto> AckReceived;
}
