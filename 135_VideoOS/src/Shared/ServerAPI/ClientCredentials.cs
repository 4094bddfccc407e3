using System;
using System.Net;
using System.Security.Principal;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Contains client credentials.
    /// The user name is set as the Domain and Username separated by "\";
    /// e.g.:  "domain\user".
    /// </summary>
    public class ClientCredentials: IClientCredentials
    {
        public const string AuthType_Basic = "Basic";
        public const string AuthType_Negotiate = "Negotiate";
        
		public NetworkCredential NetworkCredential { get; }

		public AuthenticationType AuthenticationType { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public ClientCredentials(AuthenticationType authenticationType, NetworkCredential networkCredential)
		{
			// Unknown has no matching server authentication, so it is rejected here instead of
			// failing later in SetInitialServerAuthenticationType.
			if (authenticationType == AuthenticationType.Unknown)
				throw new ArgumentException("AuthenticationType.Unknown not supported in constructor", nameof(authenticationType));

			// Guest is the only type that may have a null credential; every other type needs one.
			if (authenticationType != AuthenticationType.Guest)
				networkCredential.NullCheck();
			
		    NetworkCredential = networkCredential;
		    AuthenticationType = authenticationType;

            SetInitialServerAuthenticationType();
        }

        /// <summary>
        /// Constructor taking an existing ClientCredentials object to copy from.
        /// </summary>
        public ClientCredentials(IClientCredentials existingClientCredentials)
        {
            existingClientCredentials.NullCheck();

            AuthenticationType = existingClientCredentials.AuthenticationType;

            // This also throws for Unknown before the switch below is reached, because the type is
            // copied from the source object.
            SetInitialServerAuthenticationType();

            switch (AuthenticationType)
            {
                case AuthenticationType.WindowsDefault:
                    // WindowsDefault shares the same credential instance, while Basic and Windows
                    // get a new copy, so later changes to the source do not affect this copy.
                    NetworkCredential = existingClientCredentials.NetworkCredential;
                    break;
                case AuthenticationType.Basic:
                case AuthenticationType.Windows:
                    NetworkCredential = new NetworkCredential(existingClientCredentials.NetworkCredential.UserName, existingClientCredentials.NetworkCredential.Password, existingClientCredentials.NetworkCredential.Domain);
                    break;
                case AuthenticationType.Guest:
                    NetworkCredential = null;
                    break;
                default:
                    throw new InvalidOperationException(nameof(AuthenticationType));
            }
        }
        
        /// <summary>
        /// Determines the AuthenticationType of a user.
        /// </summary>
        public ServerAuthentication ServerAuthentication { get; private set; }

        /// <summary>
        /// Determines the AuthenticationScheme.
        /// </summary>
        public string AuthType
		{
			get
			{
				switch (AuthenticationType)
				{
					case AuthenticationType.Basic: return AuthType_Basic;
					case AuthenticationType.WindowsDefault:
					case AuthenticationType.Windows: return AuthType_Negotiate;
					case AuthenticationType.Guest:
					// Guest has no authentication scheme, so asking for one throws; IsBasicUser
					// and anything using AuthType throw for Guest as well.
					default:
						throw new InvalidOperationException(nameof(AuthenticationType));
				}
			}
        }

        /// <summary>
        /// Returns true if the authentication is a basic user.
        /// </summary>
	    public bool IsBasicUser => AuthType == AuthType_Basic;

	    /// <summary>
		/// Returns the user name without domain.
		/// </summary>
		public string UserName
		{
			get
			{
			    string userName = DomainAndUserName;
                // Only the first two parts are used, for example "corp\alice" gives "alice"; a
                // name with two backslashes such as "a\b\c" gives "b".
                if (userName.Split('\\').Length > 1)
				    return userName.Split('\\')[1];
			    return userName;
			}
		}
        
        /// <summary>
        /// Password.  Can be null for Windows login.
        /// </summary>
	    public string Password
	    {
	        get
	        {
	            if (AuthenticationType == AuthenticationType.Guest)
	                throw new InvalidOperationException(nameof(AuthenticationType));
	            // For WindowsDefault this is the password of the shared credential, which may be
	            // empty.
	            return NetworkCredential.Password;
	        }
	    }
 
        /// <summary>
        /// Domain.  If Network Id account, domain will return as an empty string ""
        /// </summary>
        public string Domain
		{
			get
			{
			    string userName = DomainAndUserName;
                if (userName.Split('\\').Length > 1)
                    return userName.Split('\\')[0];
			    return string.Empty;
			}
		}
		
		/// <summary>
		/// Domain and Username separated by "\" where Username can be Network Id or Windows user id.
		/// </summary>
		public string DomainAndUserName
        {
            get
            {
                if (AuthenticationType == AuthenticationType.Guest)
                    throw new InvalidOperationException(nameof(AuthenticationType));
                
                string domainUser;
                if (AuthenticationType == AuthenticationType.WindowsDefault)
                {
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                        domainUser = identity.Name;
                }
                else
                {
                    if (!string.IsNullOrEmpty(NetworkCredential.Domain))
                        return NetworkCredential.Domain + "\\" + NetworkCredential.UserName;
                    return NetworkCredential.UserName;
                }

                return domainUser;
            }
        }

        /// <summary>
        /// Upgrade the ServerAuthentication Type to reflect the use of OAuth
        /// </summary>
        /// <param name="secure">should be set to true if the oauth url is using HTTPS</param>
	    public void UpgradeToOAuth(bool secure)
	    {
	        if (secure)
	        {
	            ServerAuthentication = ServerAuthentication.OAuthSecure;
            }
	        else
	        {
                ServerAuthentication = ServerAuthentication.OAuthUnsecure;
            }
	    }

        /// <summary>
        /// True if client has been configured to talk via Oauth.
        /// </summary>
	    public bool IsOAuth 
		{
			get
			{
			    // Both secure and unsecure OAuth count, so callers that need HTTPS must check
			    // ServerAuthentication itself.
			    return ServerAuthentication == ServerAuthentication.OAuthSecure || ServerAuthentication == ServerAuthentication.OAuthUnsecure;
		    }
		}
        

		/// <summary>
		/// NetworkCredential interface method. Uri and auth ignored.
		/// </summary>
		public NetworkCredential GetCredential(Uri uri, string authType)
		{
			// The uri and authType only have to be non-null; their values never change which
			// credential is returned.
			uri.NullCheck();
			authType.NullCheck();
			
			return NetworkCredential;
		}

		/// <summary>
		/// This must run after AuthenticationType is set, since it maps that value onto the initial
		/// ServerAuthentication; UpgradeToOAuth can change it later.
		/// </summary>
		private void SetInitialServerAuthenticationType()
		{
			switch (AuthenticationType)
			{
                case AuthenticationType.Windows:
                    ServerAuthentication = ServerAuthentication.LegacyWindows;
                    break;
                case AuthenticationType.WindowsDefault:
					ServerAuthentication = ServerAuthentication.LegacyWindowsCurrentUser;
					break;
				case AuthenticationType.Basic:
					ServerAuthentication = ServerAuthentication.LegacyBasic;
					break;
				case AuthenticationType.Guest:
					ServerAuthentication = ServerAuthentication.Unknown;
					break;
				default:
					throw new InvalidOperationException(nameof(AuthenticationType));
			}
		}
	}
}
