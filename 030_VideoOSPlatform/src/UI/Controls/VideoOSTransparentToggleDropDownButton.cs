/*
 * Declares a toggle button whose constructor assigns the Style from the first merged theme
 * dictionary holding "VideoOSTransparentToggleDropDownButton", or null when no dictionary contains
 * that key.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTransparentToggleDropDownButton : VideoOSToggleButtonBase
    {
        public VideoOSTransparentToggleDropDownButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSTransparentToggleDropDownButton"))?["VideoOSTransparentToggleDropDownButton"] as Style;
        
    }
}
