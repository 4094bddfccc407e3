/*
 * Wraps a two-step verification provider. SendCode sends a code for a user's config and
 * ValidateCode checks a code; the first parameter of ValidateCode is a config object even though
 * it is named username.
 */
using VideoOS.Mobile.Common;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    internal interface ITwoStepsVerificationWrapper
    {
        ITwoStepsVerificationProvider Provider { get; }
        void SendCode(TwoStepsVerificationUserConfig userConfig);
        bool ValidateCode(TwoStepsVerificationUserConfig username, string code);
    }
}
