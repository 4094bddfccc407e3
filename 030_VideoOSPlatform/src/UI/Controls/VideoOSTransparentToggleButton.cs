/*
 * Declares a toggle button whose constructor takes its Style from the first merged theme
 * dictionary containing "VideoOSTransparentToggleButton", or null if none does.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTransparentToggleButton : VideoOSToggleButtonBase
    {
        public VideoOSTransparentToggleButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSTransparentToggleButton"))?["VideoOSTransparentToggleButton"] as Style;
        
    }
}
