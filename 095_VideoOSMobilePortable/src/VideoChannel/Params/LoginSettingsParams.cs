/*
 * Defines the login parameter flags and a container that carries the login type, user name,
 * password, identity-provider client id, three tokens and client type between code and a Command's
 * parameter dictionary. Each setter records its value and sets the matching flag in a uint mask.
 * The Command constructor resets the mask and reads every key. ConvertToCommand writes the values
 * back, and can first encrypt the user name and password with a DHEncryption instance. CheckParams
 * hands a required mask and the current mask to ParamsHelper for an ErrorCodes result.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    #region Helper classes

    public class LoginSettingsParamsHelper
    {
        /// <summary>
        /// Single-bit flags, one per parameter, each with a Description string equal to its
        /// dictionary key, including "Username" for UserName.
        /// </summary>
        public enum ParamMask : uint
        {
            Nothing           = 0x00000000,
            [Description("LoginType")]
            LoginType         = 0x00000001,
            [Description("Username")]
            UserName          = 0x00000002,
            [Description("Password")]
            Password          = 0x00000004,
            [Description("IdpClientId")]
            IdpClientId       = 0x00000008,
            [Description("IdentityToken")]
            IdentityToken     = 0x00000010,
            [Description("AccessToken")]
            AccessToken       = 0x00000020,
            [Description("RefreshToken")]
            RefreshToken      = 0x00000040,
            [Description("ClientType")]
            ClientType        = 0x00000080,

            /// <summary>
            /// UserLoginPossible is 0x07 and UserLoginMandatory is 0x06 (name and password without
            /// the type). Both token masks are 0x79: type, client id and the three tokens.
            /// ClientType (0x80) belongs to none of them.
            /// </summary>
            UserLoginPossible   = LoginType | UserName | Password,
            UserLoginMandatory  = UserName | Password,
            TokenLoginPossible  = LoginType | IdpClientId | IdentityToken | AccessToken | RefreshToken,
            TokenLoginMandatory = LoginType | IdpClientId | IdentityToken | AccessToken | RefreshToken,
        }

    }

    #endregion Helper classes

    public class LoginSettingsParams
    {
        private UserType    _loginType;
        private string      _username;
        private string      _password;
        private string      _idpClientId;
        private string      _identityToken;
        private string      _refreshToken;
        private string      _accessToken;
        private string      _cllientType;
        /// <summary>
        /// Bits from LoginSettingsParamsHelper.ParamMask; setters only add bits, and InternalInit
        /// and InitFromCommand reset it.
        /// </summary>
        private uint        _paramMask;
        public uint ParamMask
        {
            get { return _paramMask; }
        }
        public UserType LoginType
        {
            get { return _loginType; }
            // Any assignment turns the flag on, whatever the value.
            set
            {
                _loginType = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.LoginType;
            }
        }

        public string UserName
        {
            get { return _username; }
            set
            {
                _username = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.UserName;
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.Password;
            }
        }
        public string IdpClientId
        {
            get { return _idpClientId; }
            set
            {
                _idpClientId = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.IdpClientId;
            }
        }
        public string IdentityToken
        {
            get { return _identityToken; }
            set
            {
                _identityToken = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.IdentityToken;
            }
        }
        public string AccessToken
        {
            get { return _accessToken; }
            set
            {
                _accessToken = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.AccessToken;
            }
        }
        public string RefreshToken
        {
            get { return _refreshToken; }
            set
            {
                _refreshToken = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.RefreshToken;
            }
        }

        public string ClientType
        {
            get { return _cllientType; }
            set
            {
                _cllientType = value;
                _paramMask |= (uint)LoginSettingsParamsHelper.ParamMask.ClientType;
            }
        }

        public LoginSettingsParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Runs InternalInit, then reads the command with the default 65535 mask, which spans all
        /// eight flags from 0x01 to 0x80.
        /// </summary>
        public LoginSettingsParams(Command tCommand)
        {
            InternalInit();
            InitFromCommand(tCommand);
        }

        /// <summary>
        /// Strings start empty, the login type starts as Unknown and the client type as
        /// ClientTypes.MobileClient; the mask starts at Nothing (0).
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)LoginSettingsParamsHelper.ParamMask.Nothing;
            _loginType = UserType.Unknown;
            _username = String.Empty;
            _password = String.Empty;
            _identityToken = String.Empty;
            _accessToken = String.Empty;
            _refreshToken = String.Empty;
            _cllientType = ClientTypes.MobileClient;
        }

        /// <summary>
        /// Passes _paramMask by reference so ParamsHelper can update the mask as each key is
        /// converted.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, LoginSettingsParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Private and reached through the Command constructor. Any exception is logged with its
        /// message and swallowed, so fields converted before the failure keep their new values.
        /// </summary>
        void InitFromCommand(Command tCommand, uint unMaskToCheck = 65535u)
        {
            try
            {
                // It must behave to old, so all parameters are considered here and ParamMask is OVERWRITTEN!
                _paramMask = 0;
                var dictInputParams = tCommand.GetDictionary();

                ConvertParameter(dictInputParams, "LoginType", ref _loginType, LoginSettingsParamsHelper.ParamMask.LoginType, EnumsHelper.EnumConverter<UserType>, unMaskToCheck);
                ConvertParameter(dictInputParams, "Username", ref _username, LoginSettingsParamsHelper.ParamMask.UserName, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "Password", ref _password, LoginSettingsParamsHelper.ParamMask.Password, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "IdpClientId", ref _idpClientId, LoginSettingsParamsHelper.ParamMask.IdpClientId, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "IdentityToken", ref _identityToken, LoginSettingsParamsHelper.ParamMask.IdentityToken, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "AccessToken", ref _accessToken, LoginSettingsParamsHelper.ParamMask.AccessToken, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "RefreshToken", ref _refreshToken, LoginSettingsParamsHelper.ParamMask.RefreshToken, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "ClientType", ref _cllientType, LoginSettingsParamsHelper.ParamMask.ClientType, ParamsHelper.StringConvertion, unMaskToCheck);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "LoginSettingsParams.InitFromCommand", ex.Message);
            }
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, LoginSettingsParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this.ParamMask, converter);
        }

        /// <summary>
        /// Writes every field under its key, with the login type as its enum description. When
        /// isEncrypted is false, encryption is never touched, so it may be null. When isEncrypted
        /// is true, only the user name and password pass through encryption.Encrypt; the client id,
        /// tokens and client type are written unchanged. ConvertParameterTo still receives the mask
        /// for each field, and errors are logged and swallowed.
        /// </summary>
        public void ConvertToCommand(ref Command tCommand, bool isEncrypted, DHEncryption encryption)
        {
            try
            {
                tCommand.ConvertToDictionary();

                var dictInputParams = tCommand.GetDictionary();
                ConvertParameterTo(dictInputParams, "LoginType", _loginType, LoginSettingsParamsHelper.ParamMask.LoginType, (x) => EnumsHelper.GetDescription((Enum)x));

                // The plain values are the fallback, and the fields themselves are never
                // overwritten with ciphertext.
                string encryptedUsername = _username;
                string encryptedPassword = _password;
                if (isEncrypted)
                {
                    encryptedUsername = encryption.Encrypt(_username);
                    encryptedPassword = encryption.Encrypt(_password);
                }

                ConvertParameterTo(dictInputParams, "Username", encryptedUsername, LoginSettingsParamsHelper.ParamMask.UserName, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "Password", encryptedPassword, LoginSettingsParamsHelper.ParamMask.Password, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "IdpClientId", _idpClientId, LoginSettingsParamsHelper.ParamMask.IdpClientId, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "AccessToken", _accessToken, LoginSettingsParamsHelper.ParamMask.AccessToken, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "IdentityToken", _identityToken, LoginSettingsParamsHelper.ParamMask.IdentityToken, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "RefreshToken", _refreshToken, LoginSettingsParamsHelper.ParamMask.RefreshToken, ParamsHelper.StringConvertion);
                ConvertParameterTo(dictInputParams, "ClientType", _cllientType, LoginSettingsParamsHelper.ParamMask.ClientType, ParamsHelper.StringConvertion);

                tCommand.ConvertFromDictionary();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "LoginParams.ConvertToCommand", ex.Message);
            }
        }

        /// <summary>
        /// Hands the required mask and this object's mask to ParamsHelper.CheckParams, for example
        /// tMaskToCheck of UserLoginMandatory (0x06) together with the current mask.
        /// </summary>
        public ErrorCodes CheckParams(uint tMaskToCheck)
        {
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
