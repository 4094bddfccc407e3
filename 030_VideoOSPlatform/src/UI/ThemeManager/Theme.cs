namespace VideoOS.Platform.UI
{
    /// <summary>
    /// The two colour schemes that ThemeManager.DarkThemeOn switches the shared brushes between.
    /// </summary>
    public enum Theme
    {
        Dark,
        Light
    }
}
