using System.Windows.Forms;

namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// Interface for button with a windows user dialog.
    /// </summary>
    public interface IClientProfileButtonPlugin
    {
        /// <summary>
        /// Execute the function, which typically shows a windows from where input is given.
        /// The parameter is a string value which will be used to populate the dialog.
        /// </summary>
        /// <param name="settingValue"></param>
        /// <returns>The result of the windows dialog</returns>
        DialogResult Execute(string settingValue);

        /// <summary>
        /// Returns the dialog result. Note that Execute should be called first (which shows and close the window dialog)
        /// </summary>
        /// <returns>String value</returns>
        string GetValue();

        /// <summary>
        /// This will be displayed when the value should be displayed on the Management Server or in reports.
        /// </summary>
        /// <returns></returns>
        string GetReportDisplayValue(string settingValue);

        /// <summary>
        /// Return the text to be displayed on the button, when the value is empty.
        /// </summary>
        /// <returns>String value</returns>
        string DisplayTextForEmptyValue();

        /// <summary>
        /// Return the text to be displayed on the button, when the value is not empty.
        /// </summary>
        /// <returns>String value</returns>
        string DisplayTextForNoneEmptyValue();
    }
}
