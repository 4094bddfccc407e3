using System.Collections.Generic;

namespace VideoOS.Mobile.TwoStepsVerification.Common
{
    /// <summary>
    /// A two-step verification provider plug-in (VideoOS.Mobile.TwoStepsVerification.*Provider.dll),
    /// known by its name and set up from the server's settings.
    /// </summary>
    public interface ITwoStepsVerificationProvider
    {
        string Name { get; }

        void InitFromConfigSettings(Dictionary<string, string> settings);
    }

    /// <summary>
    /// A provider that delivers the verification code to the user (by e-mail, text message, ...).
    /// </summary>
    public interface ITwoStepVerificationCommunication
    {
        void SendCode(TwoStepsVerificationUserData userData, string providerData, string code);
    }

    /// <summary>
    /// The user a code is sent to.
    /// </summary>
    public class TwoStepsVerificationUserData
    {
        public string Sid { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A user's two-step verification setting: the provider that verifies the user, and the provider's
    /// data for the user (such as the address to send the code to).
    /// </summary>
    public class TwoStepsVerificationUserConfig
    {
        public TwoStepsVerificationUserData UserData { get; set; }

        public string ProviderName { get; set; }

        public string ProviderData { get; set; }
    }
}
