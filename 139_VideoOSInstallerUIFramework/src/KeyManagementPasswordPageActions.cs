/*
 * Runs the key management password wizard page. Before the page shows, it asks
 * KeyManagementPasswordHelper which system password mode applies and stores it in the
 * SystemPasswordMode field. When the mode is None, or hardware manufacturer mode is on, it returns
 * false. BeforeLeavePage reads that stored mode, so it depends on BeforeActivatePage having run
 * first. Only in quiet mode does leaving check the supplied password: Maintain checks it against
 * the existing password and Validate checks it against the password policy. The key manager,
 * global data and password validator are created on first use and can be replaced through their
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Hosting.Presentation;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework.Properties;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Security;

namespace VideoOS.Installer.UI.Framework
{
    public class KeyManagementPasswordPageActions : PageSetupActionsBase
    {
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // Boolean.Parse throws FormatException for any value other than "true" or "false", in
            // any letter case.
            if (parameters.ContainsKey("HARDWARE-MANUFACTURER-MODE")
                && Boolean.Parse(parameters["HARDWARE-MANUFACTURER-MODE"]))
                return false;

            try
            {
                var globalData = GlobalData;
                SystemPasswordMode = KeyManagementPasswordHelper.GetSystemPasswordMode(
                    KeyManager,
                    globalData,
                    LogManager.InnerLog);
            }
            catch (KeyStorageException exc) when (exc.InnerException is UnauthorizedAccessException)
            {
                // The when filter gives access-denied failures from the key store their own
                // message. Every other KeyStorageException falls through to the generic handler
                // below.
                throw new UIFrameworkErrorException(Resources.AccessDenied_ErrorOccurred);
            }
            catch (KeyStorageException exc)
            {
                // The generic text is followed by a space and the key store's own message.
                string message = Resources.KeyStorageExceptionGenericMessage +
                                 " " + exc.Message;
                throw new UIFrameworkErrorException(message, true);
            }

            // base.BeforeActivatePage is the left operand, so it runs whatever the mode is. The
            // result is true only if the base allows it and a mode other than None applies.
            var continueProcessingBeforeActivatePage = SystemPasswordMode != SystemPasswordMode.None;
            return base.BeforeActivatePage(parameters) &&
                   continueProcessingBeforeActivatePage;
        }

        public override bool BeforeLeavePage(
            Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            // Here the flag is read from global data, while BeforeActivatePage read it from the
            // page parameters.
            if (GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE"))
            {
                return base.BeforeLeavePage(parameters);
            }

            // If we're not in quiet mode, we don't validate parameters for moving to the next page. We validate
            // before allowing the wizard to complete instead.
            if (GlobalData.GetValueAsBoolean("QUIET-MODE"))
            {
                // If we don't receive any suggestion from the web server, we'll just ignore and try an empty
                // SystemPassword string if needed.
                SecureString inputPassword = SecureStringUtil.EncryptString(String.Empty);
                // A supplied password arrives encrypted. It is decrypted with EncryptHelper and
                // then wrapped in a SecureString.
                if (parameters.TryGetValue("SYSTEMPASSWORD", out string systemPassword) &&
                    systemPassword != null)
                {
                    inputPassword = SecureStringUtil.EncryptString(
                        EncryptHelper.DecryptPassword(systemPassword, true));
                }

                switch (SystemPasswordMode)
                {
                    case SystemPasswordMode.None:
                        break;
                    case SystemPasswordMode.Maintain:
                        // Verify that our input password is correct
                        string result = KeyManagementPasswordHelper.VerifyExistingPassword(
                            KeyManager,
                            inputPassword,
                            true,
                            LogManager.InnerLog);

                        // A non-empty result is taken as the reason the check failed and becomes
                        // part of the exception message. A null or empty result lets the page
                        // continue.
                        if (String.IsNullOrEmpty(result) == false)
                            throw new UnauthorizedException(
                                FormattableString.Invariant(
                                    $"Existing System Password : {result}"));
                        break;
                    case SystemPasswordMode.Validate:
                        // For validation, we can use the same password for both password and confirm password,
                        // because we're only interested in validation according to current password policy, not setting it.
                        PasswordValidationResult result2 = PasswordValidator.ValidateNewPassword(
                            inputPassword,
                            inputPassword);


                        // For the sake of simplicity, we'll just allow an empty string when going through the wizard
                        // without suppressing any of the automated UI (covering the stuff in PageSetup.xml)             
                        switch (result2)
                        {
                            case PasswordValidationResult.Success:
                            case PasswordValidationResult.PasswordEmpty:
                                // OK
                                break;
                            // Any other validation result stops the page from being left, with an
                            // UnauthorizedException that names the result.
                            default:
                                throw new UnauthorizedException(
                                    FormattableString.Invariant(
                                        $"New System Password : {result2}"));
                        }
                        break;
                    // A mode outside the three handled values is reported as an invalid state.
                    default:
                        throw new InvalidOperationException(
                            FormattableString.Invariant(
                                $"Unexpected value of {nameof(SystemPasswordMode)}. Value was {SystemPasswordMode}"));
                }
            }
            // Outside quiet mode, or after the quiet-mode check passes, the base class decides
            // whether the page can be left.
            return base.BeforeLeavePage(parameters);
        }

        /// <summary>
        /// Name of appropriate page in PageSetup.xml file
        /// </summary>
        public override string PageName => "KeyManagementPasswordWizardPage";

        private IKeyManager _keyManager;
        /// <summary>
        /// Set by BeforeActivatePage and read by BeforeLeavePage in quiet mode. It is internal, so
        /// other code in the assembly can set it directly.
        /// </summary>
        internal SystemPasswordMode SystemPasswordMode;

        public IKeyManager KeyManager
        {
            get
            {
                // Created once on the first read and kept afterwards. Assigning null makes the
                // next read create a new key manager.
                return _keyManager ?? (_keyManager = KeyManagementPasswordHelper.CreateKeyManager(LogManager.InnerLog));
            }
            set
            {
                _keyManager = value;
            }
        }

        private IGlobalData _globalData;
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public IGlobalData GlobalData
        {
            // Defaults to a GlobalDataWrapper. Only code inside the assembly can replace it.
            get => _globalData ?? (_globalData = new GlobalDataWrapper());
            internal set => _globalData = value;
        }

        private IPasswordValidator _passwordValidator;

        public IPasswordValidator PasswordValidator
        {
            // Defaults to a PasswordValidator. Like KeyManager, it is rebuilt on the next read
            // after null is assigned.
            get => _passwordValidator ?? (_passwordValidator = new PasswordValidator());
            set => _passwordValidator = value;
        }
    }
}
