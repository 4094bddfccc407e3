/*
 * Wraps a caught exception in a distinct type so callers can catch it separately and start a
 * reload from a fatal state.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    /// <summary>
    /// An exception that should be thrown to handle a fatal state and return to the login user.
    /// </summary>
    public class ReloadException : Exception
    {
        public ReloadException(Exception innerException) : base (string.Empty, innerException)
        { 
        }
    }
}
