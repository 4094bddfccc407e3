/*
 * Logs a user in with identity-provider tokens carried in the login settings, with no password.
 * Validate checks the settings, and Login exchanges the refresh, access and identity tokens for a
 * UserContext. Login maps any exception to an ErrorCodes value, and the properties expose the
 * resulting context and user name.
 */
using System;
using System.Linq;

using VideoOS.IdentityServer.Common.Utilities.Tokens;
using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    /// <summary>
    /// Provider implementation of login with the token login option.
    /// </summary>
    public class TokenLoginProvider : ILoginProvider
    {
        private VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams _loginSettingsParams;

        public TokenLoginProvider(VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams loginSettings)
        {
            _loginSettingsParams = loginSettings;
            // Stays Validating until Login gets past the feature check.
            this.State = Portable.MetaChannel.CommEntries.LoginState.Validating;
        }

        public ErrorCodes Login()
        {
            Log.TraceBegin(Log.Instance);
            // With external users disabled, Login returns at once without touching State,
            // UserContext or UserName.
            if (!ServerFeaturesFlags.ExternalUsersEnabled())
            {
                return ErrorCodes.ProcomErrorStreamingOutDisabled;
            }

            // Default to "invalid dest".
            ErrorCodes responseCode = ErrorCodes.ProcomErrorCommDestinationNoFound;

            var idpTokens = new IdpTokens(_loginSettingsParams.RefreshToken, _loginSettingsParams.AccessToken, _loginSettingsParams.IdentityToken);
            Exception exc;
            UserContext = PribeZoWrapperExt.LoginDrarivelMultiUserContext(_loginSettingsParams.IdpClientId, idpTokens, _loginSettingsParams.ClientType, out exc);

            // A returned exception overrides success, so its mapped code wins; if there is neither
            // a context nor an exception, the result stays CommDestinationNoFound.
            if (UserContext != null)
            {
                responseCode = ErrorCodes.OK;
            }
            if (exc != null)
            {
                responseCode = LoginProviderHelpers.GetErrorCode(exc);
            }

            // Null when there is no context or no login settings; otherwise the first entry's user
            // name is used.
            UserName = UserContext?.LoginSettings?.FirstOrDefault()?.UserName;
            State = VideoOS.Mobile.Portable.MetaChannel.CommEntries.LoginState.LoggedIn;
            Log.TraceEnd(Log.Instance);
            return responseCode;
        }

        public ErrorCodes Validate()
        {
            // Validation is delegated to the settings object with the value 121.
            return _loginSettingsParams.CheckParams(121u);
        }

        #region Properties

        public VideoOS.Mobile.Portable.MetaChannel.CommEntries.LoginState State { get; private set; }

        public UserContext UserContext { get; private set; }

        public string UserName { get; private set; }

        public string Password => null;

        public bool ADUser => false;

        /// <summary>
        /// Reading this property always throws NotSupportedException.
        /// </summary>
        public string TsvProviderName => throw new NotSupportedException();

        #endregion Properties
    }
}
