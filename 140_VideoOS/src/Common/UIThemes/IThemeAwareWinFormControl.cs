namespace VideoOS.Common.UIThemes
{
    /// <summary>
    /// A Windows Forms control that applies the current theme to itself; <see cref="WinFormThemeTool.ThemeWinFormControl"/>
    /// calls it before the settings by control type.
    /// </summary>
    public interface IThemeAwareWinFormControl
    {
        /// <summary>
        /// Applies the colours and images of the tool's current theme to this control.
        /// </summary>
        void DoThemeControl(WinFormThemeTool winFormThemeTool);
    }
}
