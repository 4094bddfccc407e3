/*
 * A command identified by a Guid token that accepts a synchronous command visitor.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;

    public interface IVisitableCommand
    {
        Guid Token { get; }
        void Accept(ICommandVisitor visitor);
    }
}
