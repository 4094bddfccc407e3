namespace VideoOS.UI.Common.WPF.Utils.FormIntegration
{
    /// <summary>
    /// The font a WindowsFormsHost gives the Windows Forms content it hosts (the forms' own default font).
    /// </summary>
    public static class WindowsFormsHostConstants
    {
        public const double FontSize = 11.33;

        public const string FontFamily = "Microsoft Sans Serif";
    }
}
