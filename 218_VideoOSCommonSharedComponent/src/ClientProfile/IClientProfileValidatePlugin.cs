namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// Interface for plugin for validating values from client profile fields.
    /// </summary>
    public interface IClientProfileValidatePlugin
    {
        /// <summary>
        /// Validation the input
        /// </summary>
        /// <param name="settingValue"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        bool TryValidation(string settingValue, out int errorCode);

        /// <summary>
        /// Return readable error text based on errorCode
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        string GetErrorText(int errorCode);
    }
}
