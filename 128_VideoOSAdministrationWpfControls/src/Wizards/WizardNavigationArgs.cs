namespace VideoOS.Administration.WpfControls.Wizards
{
    /// <summary>
    /// A class that contains arguments for page navigated operation.
    /// </summary>
    public class WizardNavigatedArgs
    {   }

    /// <summary>
    /// A class that contains arguments for page navigating operation.
    /// </summary>
    public class WizardNavigatingArgs
    {
        /// <summary>
        /// Gets or sets a flag indicating whether to cancel navigation.
        /// </summary>
        public bool CancelNavigation { get; set; }
    }
}
