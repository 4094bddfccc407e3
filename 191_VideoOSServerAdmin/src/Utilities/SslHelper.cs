using Microsoft.Win32;
using System;
#pragma warning disable 618

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Carries the SSL configuration step being reported to Status subscribers.
    /// </summary>
    public class SslStatusEventArgs : EventArgs
    {
        public SslStatusStep Step { get; }

        public SslStatusEventArgs(SslStatusStep step)
        {
            Step = step;
        }
    }

    /// <summary>
    /// Helper for configuring SSL on the web server
    /// </summary>
    public sealed class SslHelper
    {
        private SslHelper()
        {
        }

        /// <summary>
        /// Static event, so handlers stay attached for the life of the process until removed.
        /// </summary>
        public static event EventHandler<SslStatusEventArgs> Status;

        /// <summary>
        /// The sender is always null because the event belongs to the type, not an instance.
        /// </summary>
        internal static void OnStatus(SslStatusEventArgs e)
        {
            Status?.Invoke(null, e);
        }

        /// <summary>
        /// Sets the certificate at the website.
        /// </summary>
        /// <param name="websiteId">The website id.</param>
        /// <param name="certificateHash">The certificate hash.</param>
        public static void SetCertificate(string websiteId, string certificateHash)
        {
            var iis = new IisHelper(new NullLogger());

            // The binding is made with a logger that discards output, so failures surface only as
            // exceptions.
            iis.CreateCertificateAndHttpsBindingIfNeeded(websiteId, certificateHash, true);
        }

        /// <summary>
        /// Enables the SSL.
        /// </summary>
        /// <param name="websiteId">The website id.</param>
        /// <param name="virtualDirectoryName">Name of the virtual directory.</param>
        /// <exception cref="System.ArgumentException">The specified virtual directory wasn't found</exception>
        public static void EnableSsl(string websiteId, string virtualDirectoryName)
        {
            var serverVirtualDirectory = VirtualDirectory.Open(websiteId, virtualDirectoryName);

            if (serverVirtualDirectory == null)
                throw new ArgumentException("The specified virtual directory wasn't found");

            // Only the SSL flags change; CommitChanges also writes back every other property read
            // by Open, so those keep their current values.
            serverVirtualDirectory.SslSettings = SslFlags.Ssl;
            serverVirtualDirectory.CommitChanges();
        }

        /// <summary>
        /// Disables the SSL.
        /// </summary>
        /// <param name="websiteId">The website id.</param>
        /// <param name="virtualDirectoryName">Name of the virtual directory.</param>
        /// <exception cref="System.ArgumentException">The specified virtual directory wasn't found</exception>
        public static void DisableSsl(string websiteId, string virtualDirectoryName)
        {
            var serverVirtualDirectory = VirtualDirectory.Open(websiteId, virtualDirectoryName);

            if (serverVirtualDirectory == null)
                throw new ArgumentException("The specified virtual directory wasn't found");

            // Clearing the flags no longer requires HTTPS for this directory; the site's HTTPS
            // binding is left in place.
            serverVirtualDirectory.SslSettings = SslFlags.None;
            serverVirtualDirectory.CommitChanges();
        }
    }
}
