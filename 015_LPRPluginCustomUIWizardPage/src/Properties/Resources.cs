namespace LPRPluginCustomUIWizardPage.Properties
{
    /// <summary>
    /// The plug-in's resources: the culture that the installer's language sets for them (the page's
    /// layout and texts are its own .resx).
    /// </summary>
    internal static class Resources
    {
        internal static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
