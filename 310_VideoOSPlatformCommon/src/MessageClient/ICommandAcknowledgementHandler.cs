/*
 * Awaits a command's acknowledgement by Guid, or records one, which returns a bool.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Platform.Common.MessageClient;

internal interface ICommandAcknowledgementHandler
{
    Task CommandResult(Guid commandId);

    bool SetCommandResult(Guid commandId);
}
