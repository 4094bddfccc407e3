/*
 * Declares a toggle button whose constructor assigns the Style from the first merged theme
 * dictionary holding "VideoOSIconButtonToggle", or null when absent.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    //toggle button version of pure icon button
    public class VideoOSIconButtonToggle : VideoOSToggleButtonBase
    {
        public VideoOSIconButtonToggle() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSIconButtonToggle"))?["VideoOSIconButtonToggle"] as Style;
        
    }
}
