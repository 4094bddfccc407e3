/*
 * Serializable exception whose message is always the localized SupportedServerRequired resource
 * text; it has only a parameterless constructor.
 */
using System;

namespace VideoOS.RemoteClient.AccessControl.Exceptions
{
    [Serializable]
    public class ServerUpgradeRequiredAccessControlInitException : Exception
    {
        public ServerUpgradeRequiredAccessControlInitException() : base(Resources.Strings.SupportedServerRequired)
        {}
    }
}
