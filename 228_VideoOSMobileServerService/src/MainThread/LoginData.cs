using System;
using VideoOS.Mobile.LoginThread;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MainThread
{
    /// <summary>
    /// The mobile server's own login to the VMS: the credentials and server from its configuration.
    /// </summary>
    internal class LoginData : ILoginData
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public bool AdUser { get; set; }

        public Uri ServerUri { get; set; }

        public bool IsSecured { get; set; }

        public FQID ServerFqid { get; set; }

        public Guid XpmoInstance { get; set; }
    }
}
