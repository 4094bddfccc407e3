/*
 * Async counterpart of IVisitableCommand: the same token, with AcceptAsync taking an async visitor
 * and returning a Task.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    using System.Threading.Tasks;

    public interface IVisitableCommandAsync
    {
        Guid Token { get; }
        Task AcceptAsync(ICommonCommandVisitorAsync visitor);
    }
}
