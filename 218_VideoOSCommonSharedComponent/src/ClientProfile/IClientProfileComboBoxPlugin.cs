namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// Interface for plugin that populates a combobox.
    /// </summary>
    public interface IClientProfileComboBoxPlugin
    {
        /// <summary>
        /// Returns the values with keys to be contained in a combobox
        /// </summary>
        /// <returns></returns>
        ValueItem[] GetValues();

        /// <summary>
        /// Specifies the default combobox value - required, since it is only possible to get the current selected value from a combobox
        /// </summary>
        /// <returns></returns>
        string GetDefaultValueKey();
    }
}
