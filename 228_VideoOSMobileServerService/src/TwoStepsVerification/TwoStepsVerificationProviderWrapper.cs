/*
 * Adapts one code-sending provider to the manager's wrapper interface. SendCode generates a code,
 * stores it under the user's SID in the shared TokenManager, then asks the provider to deliver it.
 * Validation checks only the shared token store and never calls the provider.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    internal class TwoStepsVerificationProviderWrapper : ITwoStepsVerificationWrapper
    {
        private readonly ITwoStepVerificationCommunication _communicationProvider;
        private readonly ITwoStepsVerificationProvider _provider;
        private readonly TokenGenerator _tokenGenerator;
        private readonly TokenManager _tokenManager;

        public TwoStepsVerificationProviderWrapper(ITwoStepVerificationCommunication communicationProvider,
            TokenManager tokenManager, TokenGenerator tokenGenerator)
        {
            _tokenGenerator = tokenGenerator;
            _communicationProvider = communicationProvider;
            _tokenManager = tokenManager;
            // The same object viewed as a provider; from the manager it is never null, because
            // only objects discovered as providers are wrapped.
            _provider = communicationProvider as ITwoStepsVerificationProvider;
        }

        public void SendCode(TwoStepsVerificationUserConfig userConfig)
        {
            var code = _tokenGenerator.Generate();
            // The code is stored before delivery, so it stays stored even if sending fails.
            _tokenManager.AddCodeForUser(userConfig.UserData.Sid, code);
            try
            {
                _communicationProvider.SendCode(userConfig.UserData, userConfig.ProviderData, code);
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "TwoStepsVerificationProviderWrapper.SendCode(), Failed to send code for user: {UserName}",
                    userConfig.UserData.Name);
                // Rethrows after logging, so the caller of SendCode sees the delivery failure.
                throw;
            }
        }

        /// <summary>
        /// Despite its name, the parameter is the full user configuration; only its SID is used to
        /// look up the stored code.
        /// </summary>
        public bool ValidateCode(TwoStepsVerificationUserConfig username, string code)
        {
            return _tokenManager.ValidateCode(username.UserData.Sid, code);
        }
        
        public ITwoStepsVerificationProvider Provider => _provider;
    }
}
