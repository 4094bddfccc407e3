/*
 * Turns the outcome of a certificate or registration operation into one localized status text for
 * the UI. The public GetMessage overloads check their arguments. They then route on a result type:
 * success goes to GetSuccessMessage, and each failure goes to the first stored status whose type
 * matches. Each status enum has its own private helper that maps every value to a resource string,
 * and failure texts are usually formatted with the logger's log file path. Helpers that take a
 * MessageSource choose between two texts for some statuses, one for the Client source and one for
 * the others. When no branch yields text, the outer overload logs the raw results and returns a
 * generic unexpected-error message, so callers always receive a non-empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    public static class StatusMessageProvider
    {
        /// <summary>
        /// Uses the registration's own ResultType as the type to report and never returns an empty
        /// string. A null logger is rejected by the inner overload with ArgumentNullException
        /// before it is used here.
        /// </summary>
        public static string GetMessage(RegistrationResult registrationResult, object successResult, ILogger logger, MessageSource tabPage)
        {
            if (registrationResult == null)
            {
                throw new ArgumentNullException(nameof(registrationResult));
            }

            // An empty result means no branch matched. Examples are a success whose successResult
            // is not a Success value, or a failure type with no matching stored status.
            var message = GetMessage(registrationResult, successResult, registrationResult.ResultType, logger, tabPage);
            if (string.IsNullOrEmpty(message))
            {
                // Lists every stored status as a key/value pair with invariant formatting, so the
                // log text does not depend on the user's culture.
                var errorMessageDebug = FormattableString.Invariant(
                    $@"Unexpected registration results: {Environment.NewLine} {string.Join(
                            Environment.NewLine,
                            registrationResult.Results.Select(x =>
                                FormattableString.Invariant($"Status Type : {x.Key}, Status Value{x.Value}")))}");
                logger.LogError(errorMessageDebug);

                // The resource is formatted with the log file path so the user can find the entry
                // that was just written.
                return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_UnexpectedError, logger.LogFilePath);
            }

            return message;
        }

        /// <summary>
        /// Lets a caller choose which result type to report instead of using
        /// registrationResult.ResultType. The stored statuses are tried in a fixed order, and the
        /// first one whose ResultType() equals resultType decides the message. If two stored
        /// statuses map to the same type, the one checked earlier wins. Returns an empty string
        /// when nothing matches, and the outer overload relies on that.
        /// </summary>
        public static string GetMessage(RegistrationResult registrationResult, object successResult, RegistrationResultType resultType, ILogger logger, MessageSource tabPage)
        {
            if (registrationResult == null)
            {
                throw new ArgumentNullException(nameof(registrationResult));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }


            // Success is checked before any stored status, so a success type never reaches the
            // failure helpers.
            if (resultType == RegistrationResultType.Success)
            {
                return GetSuccessMessage(registrationResult, successResult, logger, tabPage);
            }

            // GetResult may return null when that status was not recorded. The null-conditional
            // then makes the comparison false, and control falls through to the next status.
            var applyResult = registrationResult.GetResult<ApplyStatus>();
            if (resultType == applyResult?.ResultType())
            {
                return GetApplyCertificateMessage(applyResult.Value, logger);
            }

            var configureSystemResult = registrationResult.GetResult<SystemConfigurationStatus>();
            if (resultType == configureSystemResult?.ResultType())
            {
                return GetConfigureSystemMessage(configureSystemResult.Value, logger);
            }

            var registerClientResult = registrationResult.GetResult<RegisterClientStatus>();
            if (resultType == registerClientResult?.ResultType())
            {
                return GetRegisterClientMessage(registerClientResult.Value, logger, tabPage);
            }

            var registerServiceResult = registrationResult.GetResult<RegisterServiceStatus>();
            if (resultType == registerServiceResult?.ResultType())
            {
                return GetRegisterServiceMessage(registerServiceResult.Value, logger, tabPage);
            }

            var setServerAddressResult = registrationResult.GetResult<SetServerAddressStatus>();
            if (resultType == setServerAddressResult?.ResultType())
            {
                return GetSetServerAddressMessage(setServerAddressResult.Value, logger, tabPage);
            }

            var consistencyResult = registrationResult.GetResult<ConsistencyStatus>();
            if (resultType == consistencyResult?.ResultType())
            {
                return GetConsistencyStatusMessage(consistencyResult.Value, logger);
            }

            // A matching SQL server status always yields the general unexpected-error text; no
            // dedicated message is selected.
            var setSqlServerResult = registrationResult.GetResult<SetSqlServerStatus>();
            if (resultType == setSqlServerResult?.ResultType())
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_UnexpectedError, logger.LogFilePath);
            }

            return string.Empty;
        }

        /// <summary>
        /// Produces text only when the registration's own ResultType counts as success or warning.
        /// The resultType argument of the caller plays no part here. A null successResult gives the
        /// generic success text. Otherwise successResult is matched by runtime type, and each case
        /// also requires the value to be that enum's Success member. For example, a boxed
        /// ApplyStatus.CouldNotStopService matches no case and returns empty, which the outer
        /// overload turns into a logged unexpected error.
        /// </summary>
        private static string GetSuccessMessage(RegistrationResult registrationResult, object successResult, ILogger logger, MessageSource tabPage)
        {
            if (registrationResult.ResultType.SuccessOrWarning())
            {
                if (successResult == null)
                {
                    return Resources.GeneralStatus_Success;
                }

                switch (successResult)
                {
                    case ApplyStatus _ when (ApplyStatus)successResult == ApplyStatus.Success:
                        return GetApplyCertificateMessage(ApplyStatus.Success, logger);
                    case SystemConfigurationStatus _ when (SystemConfigurationStatus)successResult == SystemConfigurationStatus.Success:
                        return GetConfigureSystemMessage(SystemConfigurationStatus.Success, logger);
                    case RegisterClientStatus _ when (RegisterClientStatus)successResult == RegisterClientStatus.Success:
                        return GetRegisterClientMessage(RegisterClientStatus.Success, logger, tabPage);
                    case RegisterServiceStatus _ when (RegisterServiceStatus)successResult == RegisterServiceStatus.Success:
                        return GetRegisterServiceMessage(RegisterServiceStatus.Success, logger, tabPage);
                    case SetServerAddressStatus _ when (SetServerAddressStatus)successResult == SetServerAddressStatus.Success:
                        return GetSetServerAddressMessage(SetServerAddressStatus.Success, logger, tabPage);
                    case ConsistencyStatus _ when (ConsistencyStatus)successResult == ConsistencyStatus.Success:
                        return GetConsistencyStatusMessage(ConsistencyStatus.Success, logger);
                    case SetSqlServerStatus _ when (SetSqlServerStatus)successResult == SetSqlServerStatus.Success:
                        // A successful SQL server step has no specific text and uses the general
                        // success message.
                        return Resources.GeneralStatus_Success;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Success reuses the client-registration success text. The two named mismatches have their
        /// own messages. Every other value, including values added later, falls to the
        /// unspecified-error text with the log path.
        /// </summary>
        private static string GetConsistencyStatusMessage(ConsistencyStatus consistencyStatus, ILogger logger)
        {
            switch (consistencyStatus)
            {
                case ConsistencyStatus.Success: return Resources.RegisterClientStatus_Success;
                case ConsistencyStatus.SecuritySchemeDoesNotMatch: return Resources.ConsistencyStatus_SecuritySchemeDoesNotMatch;
                case ConsistencyStatus.ServerCertificateIsNotTrusted: return Resources.ConsistencyStatus_ServerCertificateIsNotTrusted;
                default: return string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
            }
        }

        /// <summary>
        /// UnexpectedError and the default branch produce the same text, so an unknown value reads
        /// like an unexpected error.
        /// </summary>
        private static string GetConfigureSystemMessage(SystemConfigurationStatus systemConfigurationStatus, ILogger logger)
        {
            switch (systemConfigurationStatus)
            {
                case SystemConfigurationStatus.Success: return Resources.RegisterClientStatus_Success;
                case SystemConfigurationStatus.UnexpectedError: return string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
                case SystemConfigurationStatus.InsufficientCredentials: return Resources.RegisterClientStatus_InsufficientCredentials;
                case SystemConfigurationStatus.ManagementServerNotFound: return Resources.RegisterClientStatus_ManagementServerNotFound;
                default: return string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
            }
        }

        /// <summary>
        /// For the not-found and insufficient-credentials statuses, the Client source gets the
        /// Apply-prefixed texts, and any other source gets the client-registration texts. Stop and
        /// start failures share general messages that include the log path.
        /// </summary>
        private static string GetSetServerAddressMessage(SetServerAddressStatus setServerAddressStatus, ILogger logger, MessageSource tabPage)
        {
            switch (setServerAddressStatus)
            {
                case SetServerAddressStatus.Success:
                    return Resources.RegisterClientStatus_Success;
                case SetServerAddressStatus.UnexpectedError:
                    return string.Format(CultureInfo.CurrentCulture, Resources.SetServerAddress_UnspecifiedError, logger.LogFilePath);
                case SetServerAddressStatus.CouldNotStopService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStopServer, logger.LogFilePath);
                case SetServerAddressStatus.CouldNotStartService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStartServer, logger.LogFilePath);
                case SetServerAddressStatus.RegistrationServerNotFound:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessRegistrationServerNotFound
                        : Resources.RegisterClientStatus_ManagementServerNotFound;
                case SetServerAddressStatus.InsufficientCredentials:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessInsufficientCredentials
                        : Resources.RegisterClientStatus_InsufficientCredentials;
                case SetServerAddressStatus.NotAllowedWhenManagementServerIsLocal:
                    return Resources.SetServerAddress_NotAllowedWhenManagementServerIsLocal;
                default:
                    return string.Format(CultureInfo.CurrentCulture, Resources.SetServerAddress_UnspecifiedError, logger.LogFilePath);
            }
        }

        /// <summary>
        /// Follows the same Client versus other-source split as the client-registration helper for
        /// unexpected errors, credentials and not-found. The default branch mirrors
        /// UnexpectedError, so unknown values get the same source-dependent text.
        /// </summary>
        private static string GetRegisterServiceMessage(RegisterServiceStatus registerServiceResult, ILogger logger, MessageSource tabPage)
        {
            switch (registerServiceResult)
            {
                case RegisterServiceStatus.Success:
                    return Resources.RegisterClientStatus_Success;
                case RegisterServiceStatus.UnexpectedError:
                    return tabPage == MessageSource.Client
                        ? string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_SuccessUnableToRegister, logger.LogFilePath)
                        : string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
                case RegisterServiceStatus.InsufficientCredentials:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessInsufficientCredentials
                        : Resources.RegisterClientStatus_InsufficientCredentials;
                case RegisterServiceStatus.RegistrationServerNotFound:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessRegistrationServerNotFound
                        : Resources.RegisterClientStatus_ManagementServerNotFound;
                case RegisterServiceStatus.CouldNotStopRegistrationService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStopServer, logger.LogFilePath);
                case RegisterServiceStatus.CouldNotStartRegistrationService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStartServer, logger.LogFilePath);
                // Has no source split; every caller gets the same text, formatted with the log
                // path.
                case RegisterServiceStatus.ServiceRegistrationNotFound:
                    return string.Format(CultureInfo.CurrentCulture, Resources.RegisterService_ServiceRegistrationNotFound, logger.LogFilePath);
                default:
                    return tabPage == MessageSource.Client
                        ? string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_SuccessUnableToRegister, logger.LogFilePath)
                        : string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
            }
        }

        /// <summary>
        /// Each credential or lookup failure picks the Apply-prefixed text for the Client source,
        /// and otherwise the client-registration text. Invalid credentials are kept separate from
        /// insufficient credentials on both sides.
        /// </summary>
        private static string GetRegisterClientMessage(RegisterClientStatus registerClientResult, ILogger logger, MessageSource tabPage)
        {
            switch (registerClientResult)
            {
                case RegisterClientStatus.Success:
                    return Resources.RegisterClientStatus_Success;
                case RegisterClientStatus.UnexpectedError:
                    return tabPage == MessageSource.Client
                        ? string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_SuccessUnableToRegister, logger.LogFilePath)
                        : string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
                case RegisterClientStatus.InsufficientCredentials:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessInsufficientCredentials
                        : Resources.RegisterClientStatus_InsufficientCredentials;
                case RegisterClientStatus.InvalidCredentials:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessInvalidCredentials
                        : Resources.RegisterClientStatus_InvalidCredentials;
                case RegisterClientStatus.ManagementServerNotFound:
                    return tabPage == MessageSource.Client
                        ? Resources.ApplyStatus_SuccessRegistrationServerNotFound
                        : Resources.RegisterClientStatus_ManagementServerNotFound;
                case RegisterClientStatus.CouldNotStopRegistrationService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStopServer, logger.LogFilePath);
                case RegisterClientStatus.CouldNotStartRegistrationService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStartServer, logger.LogFilePath);
                default:
                    return tabPage == MessageSource.Client
                        ? string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_SuccessUnableToRegister, logger.LogFilePath)
                        : string.Format(CultureInfo.CurrentCulture, Resources.RegisterClientStatus_UnspecifiedError, logger.LogFilePath);
            }
        }

        /// <summary>
        /// Takes no source argument, so certificate-apply texts are the same for every caller. The
        /// default branch matches UnexpectedError.
        /// </summary>
        private static string GetApplyCertificateMessage(ApplyStatus applyResult, ILogger logger)
        {
            switch (applyResult)
            {
                case ApplyStatus.Success:
                    return Resources.ApplyStatus_Success;
                case ApplyStatus.UnexpectedError:
                    return string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_UnspecifiedError, logger.LogFilePath);
                case ApplyStatus.CouldNotStopService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStopServer, logger.LogFilePath);
                case ApplyStatus.CouldNotStartService:
                    return string.Format(CultureInfo.CurrentCulture, Resources.GeneralStatus_CouldNotStartServer, logger.LogFilePath);
                default:
                    return string.Format(CultureInfo.CurrentCulture, Resources.ApplyStatus_UnspecifiedError, logger.LogFilePath);
            }
        }
    }
}
