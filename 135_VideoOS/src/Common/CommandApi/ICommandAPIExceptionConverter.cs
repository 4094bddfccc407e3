/*
 * Declares the contract for turning any exception into a CommandAPIException.
 */
namespace VideoOS.Common.CommandApi
{
    using System;

    public interface ICommandAPIExceptionConverter
    {
        CommandAPIException HandleException(Exception ex);
    }
}
