using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using VideoOS.Mobile.Mappings;

namespace VideoOS.Mobile.TwoStepsVerification.Common
{
    /// <summary>
    /// A two-step verification provider (a plug-in, found through MEF exports): how it is named, what it asks
    /// of each user, its settings view and their schema, and its set-up from the server's settings.
    /// </summary>
    public interface ITwoStepsVerificationProvider
    {
        string Name { get; }
        string DisplayName { get; }
        bool IsDataRequired { get; }
        string DataHint { get; }
        UserControl SettingsUserControl { get; }
        ITwoStepsVerificationViewModel SettingsUserControlViewModel { get; }
        IPropertiesSchema PropertiesSchema { get; }
        ITwoStepsVerificationConfigurationReport ConfigurationReportConfig { get; }
        bool ValidateData(string userName, string data);
        void InitFromConfigSettings(Dictionary<string, string> settings);
    }

    /// <summary>
    /// The view model of a provider's settings view, filled from and written to the server item's properties.
    /// </summary>
    public interface ITwoStepsVerificationViewModel
    {
        event EventHandler ConfigurationChangedByUser;
        void FillData(Dictionary<string, string> properties);
        void UpdateData(Dictionary<string, string> properties);
        void ClearData();
        void InitDefaultData();
        bool ValidateData();
    }

    /// <summary>
    /// How a provider's settings show in the configuration report.
    /// </summary>
    public interface ITwoStepsVerificationConfigurationReport
    {
    }

    /// <summary>
    /// A provider that delivers the verification code to the user (by e-mail, text message, ...).
    /// </summary>
    public interface ITwoStepVerificationCommunication
    {
        void SendCode(TwoStepsVerificationUserData userData, string providerData, string code);
    }

    /// <summary>
    /// The choices that verify nobody: skip the verification, or refuse the login. The description is the
    /// provider's name in the settings.
    /// </summary>
    public enum NoneProviderType
    {
        [Description("Skip")] SkipVerification,
        [Description("None")] NoLogin
    }
}
