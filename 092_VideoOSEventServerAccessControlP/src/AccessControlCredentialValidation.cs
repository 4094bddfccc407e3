using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    /// <summary>
    /// Validates users' own credentials ("personalized login") with the access control systems that
    /// the <see cref="AccessControlManager"/> runs. A user whose credentials are valid is kept in the
    /// user cache, where the manager finds it again under its internal SID.
    /// </summary>
    public class AccessControlCredentialValidation : IAccessControlCredentialValidation, IDisposable
    {
        private readonly NoValidation _noValidation;
        private readonly ILogger _logger;

        public AccessControlCredentialValidation(NoValidation noValidation, IServerConfigManager serverConfigManager, ILogger logger)
        {
            _noValidation = noValidation;
            _logger = logger;
        }

        public ACUserCredentialsValidationResult Validate(IUser user, Guid accessControlSystemId, bool force)
        {
            var accessControlSystem = AccessControlManager.Instance?.GetAccessControlSystem(accessControlSystemId);
            // Without the personalized login the user's credentials are not used, so they pass; the
            // system's setting is ignored when forced, its support never.
            if (accessControlSystem != null && (!accessControlSystem.PersonalizedLoginSupported || (!force && !accessControlSystem.PersonalizedLoginEnabled)))
            {
                return new ACUserCredentialsValidationResult(true);
            }

            try
            {
                var result = AccessControlManager.Instance == null
                    ? throw new AccessControlErrorValidatingCredentialsException(Domain.Resources.AccessControlResources.AccessControl_UnknownSystem)
                    : AccessControlManager.Instance.ValidateUserCredentials(accessControlSystemId, user.Username, user.Password);
                if (result.CredentialsValid)
                {
                    _noValidation.Validate(user);
                }
                return result;
            }
            catch (AccessControlErrorValidatingCredentialsException e)
            {
                _logger.LogWarning("Credentials of {Username} not validated with access control system {SystemId}: {Message}", user.Username, accessControlSystemId, e.Message);
                return new ACUserCredentialsValidationResult(false, e.Message, -1);
            }
        }

        public ReadOnlyCollection<ACUserCredentialsValidationResult> Validate(IUser[] userIds, Guid[] accessControlSystemIds, bool force)
        {
            return userIds.Select((user, i) => Validate(user, accessControlSystemIds[i], force)).ToList().AsReadOnly();
        }

        /// <summary>
        /// Nothing to open: each validation asks the access control manager that runs at that time.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Nothing to close: the validated users stay in the user cache, which its owner closes.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
