namespace VideoOS.Platform.UI.Controls.InfoControls.Internal
{
    /// <summary>
    /// The tooltip rule of the actions: a tooltip that repeats the text shown next to the icon
    /// adds nothing and is left out.
    /// </summary>
    internal static class ActionToolTip
    {
        public static string Get(string text, string toolTip)
        {
            return Equals(text, toolTip) ? null : toolTip;
        }
    }
}
