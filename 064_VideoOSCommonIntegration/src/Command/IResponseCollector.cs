/*
 * Lets a caller pull a command's responses one by one, waiting up to a timeout, optionally
 * cancellable.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    using System.Threading;

    public interface IResponseCollector
    {
        ResponseBase GetNextResponse(TimeSpan timeout);
        ResponseBase GetNextResponse(TimeSpan timeout, CancellationToken cancellationToken);
    }
}
