namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// The kinds of parts a warning message can consist of.
    /// </summary>
    public enum ClientProfileWarningParameterTypes
    {
        /// <summary>
        /// Plain text
        /// </summary>
        Text = 0,

        /// <summary>
        /// Shown as a hyperlink
        /// </summary>
        Hyperlink = 1,

        /// <summary>
        /// The value a warning names, shown emphasized (the administration add-in's client profile
        /// screen, 080, looks for it)
        /// </summary>
        Value = 2
    }
}
