/*
 * Supplies the token validation variant that resolves the user name returned by the token check
 * into full identity data, using a VMOSecurity lookup against the management server's host and
 * port. The file also holds internal assembly metadata constants.
 */
using System;
using System.Timers;
using System.Security.Principal;
using VideoOS.EventServer.Authentication.Data;
using VideoOS.Platform;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Authentication
{
    /// <summary>
    /// The class is abstract with a protected constructor, so it only serves as a holder of
    /// constants.
    /// </summary>
    internal abstract class AssemblyInfo
    {
	    internal const string Major = "3";
	    internal const string Minor = "1";
	    internal const string Build = "4649";
	    internal const string Revision = "1";
	    internal const string BuildDate = "";
	    internal const string Version = "3.1.4649.1";
	    internal const string FileVersion = "3.1.4649.1";
	    internal const string AssemblyVersion = "1.0.0.0";
	
	    internal const string CompanyName = "";
	    internal const string Copyright = "Copyright © Northwind Vision. All rights reserved";
	    internal const string Trademark = "";

	    internal const string ProductName = "VideoOS";
	    internal const string Description = "Internal component";
	    internal const string Comments = "";
	    internal const string Configuration = "Release";
	    internal const string FullDescription = "Internal component";
	
        protected AssemblyInfo()
        {

        }
    }

    public class VmoTokenValidation : TokenValidation
    {
        private Uri _serverUri;
        protected VMOSecurity _vmoSecurityCommunication;

        /// <summary>
        /// Passing "XPCO" makes Validate set the path to ServerConnector/, so DoRequest requests
        /// ServerConnector/tokenvalidation.xml on this server.
        /// </summary>
        public VmoTokenValidation(System.Net.NetworkCredential networkCredentials, Uri serverUri)
            : base("XPCO", serverUri)
        {
            _serverUri = serverUri;
            // VMOSecurity receives only the host and port of serverUri, and builds its own
            // endpoint URL from them.
            _vmoSecurityCommunication = new VMOSecurity(networkCredentials, _serverUri.Host, _serverUri.Port);
        }

        protected override UserId CreateUserID(string userName)
        {
            var userID = _vmoSecurityCommunication.ReadIdentity(userName);
            userID.Name = userName;
            return userID;
        }
    }
}
