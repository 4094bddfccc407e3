using System;
using System.Threading.Tasks;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Whether a wizard step's settings let the wizard go on: <see cref="Invalid"/> blocks Next, Finish and
    /// Close; <see cref="CallValidate"/> lets them through to the step's own validation.
    /// </summary>
    public enum SettingsValidity
    {
        Valid,
        Invalid,
        CallValidate
    }

    /// <summary>
    /// A step of the add-system wizard, shown and hidden by the wizard window in a fixed order.
    /// </summary>
    public interface IWizardStep
    {
        event EventHandler SettingsValidityChanged;

        SettingsValidity SettingsValidity { get; }

        /// <summary>Hands the step the settings that all steps share.</summary>
        void Init(Model model);

        Task Shown(bool forwardNavigation);

        void Hided(bool forwardNavigation);

        bool ValidateSettings();

        void SaveSettings();
    }
}
