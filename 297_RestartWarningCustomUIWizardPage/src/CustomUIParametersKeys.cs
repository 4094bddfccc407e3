namespace RestartWarningCustomUIWizardPage
{
    /// <summary>
    /// Keys of custom parameters for wizard
    /// </summary>
    public class CustomUIParametersKeys
    {
        /// <summary>
        /// The engine receives this key with the value "yes" or "no", as written by
        /// CollectParameters.
        /// </summary>
        public const string RestartEventServerParameter = "RESTARTEVENTSERVER";
    }
}
