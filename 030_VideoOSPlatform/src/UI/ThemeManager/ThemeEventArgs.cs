/*
 * Carries the theme just assigned, passed along with the ThemeChanged event.
 */
using System;

namespace VideoOS.Platform.UI
{
    public class ThemeEventArgs : EventArgs
    {
        public Theme CurrentTheme { get; set; }
    }
}
