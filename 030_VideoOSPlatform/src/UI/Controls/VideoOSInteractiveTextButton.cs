/*
 * Declares a toggle button whose constructor takes its Style from the first merged theme
 * dictionary containing "VideoOSInteractiveTextButton", or null otherwise.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSInteractiveTextButton : VideoOSToggleButtonBase
    {
        public VideoOSInteractiveTextButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSInteractiveTextButton"))?["VideoOSInteractiveTextButton"] as Style;
        
    }
}
