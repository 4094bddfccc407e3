using System;
using System.Linq;

using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.TwoStepsVerification;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    /// <summary>
    /// Provider implementation of login with a user name and password (basic, Windows or external
    /// user). The client encrypts both with the connection's key unless it authenticates in plain
    /// text or logs in an external user with a user name.
    /// </summary>
    public class UserLoginProvider : ILoginProvider
    {
        private readonly LoginSettingsParams _loginSettingsParams;
        private readonly DHEncryption _encryption;
        private readonly bool _plainAuth;
        private readonly Guid _deviceId;

        public UserLoginProvider(LoginSettingsParams loginSettings, DHEncryption encryption, bool plainAuth, Guid deviceId)
        {
            _loginSettingsParams = loginSettings;
            _encryption = encryption;
            _plainAuth = plainAuth;
            _deviceId = deviceId;
            State = LoginState.Validating;
        }

        /// <summary>
        /// Logs the user in to the VMS; a user whose two-step verification is due gets
        /// TwoStepVerificationRequired, with TsvProviderName naming the provider.
        /// </summary>
        public ErrorCodes Login()
        {
            Log.TraceBegin(Log.Instance);
            var encrypted = !_plainAuth && _loginSettingsParams.LoginType != UserType.External;
            UserName = encrypted ? _encryption.Decrypt(_loginSettingsParams.UserName) : _loginSettingsParams.UserName;
            Password = encrypted ? _encryption.Decrypt(_loginSettingsParams.Password) : _loginSettingsParams.Password;
            ADUser = _loginSettingsParams.LoginType == UserType.ActiveDirectory;

            // Default to "invalid dest".
            ErrorCodes responseCode = ErrorCodes.ProcomErrorCommDestinationNoFound;
            Exception exc;
            UserContext = PribeZoWrapperExt.LoginDrarivelMultiUserContext(UserName, Password, ADUser, _loginSettingsParams.ClientType, out exc);
            if (UserContext != null)
            {
                responseCode = ErrorCodes.OK;
            }
            if (exc != null)
            {
                responseCode = LoginProviderHelpers.GetErrorCode(exc);
            }

            if (responseCode == ErrorCodes.OK)
            {
                var sid = UserContext.LoginSettings?.FirstOrDefault()?.UserIdentity;
                var tsv = TwoStepsVerificationManager.Instance.CheckTwoStepsVerification(sid, UserName, _deviceId, out var providerName);
                if (tsv == ErrorCodes.TwoStepVerificationRequired)
                {
                    responseCode = tsv;
                    TsvProviderName = providerName;
                }
            }

            State = responseCode == ErrorCodes.OK ? LoginState.LoggedIn : LoginState.Unauthorized;
            Log.TraceEnd(Log.Instance);
            return responseCode;
        }

        public ErrorCodes Validate()
        {
            return _loginSettingsParams.CheckParams((uint)LoginSettingsParamsHelper.ParamMask.UserLoginMandatory);
        }

        #region Properties

        public LoginState State { get; private set; }

        public UserContext UserContext { get; private set; }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        public bool ADUser { get; private set; }

        public string TsvProviderName { get; private set; }

        #endregion Properties
    }
}
