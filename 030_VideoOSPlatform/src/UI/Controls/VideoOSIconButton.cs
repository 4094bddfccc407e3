/*
 * Declares a button whose constructor assigns the Style found under "VideoOSIconButton" in the
 * theme's merged dictionaries, or null.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSIconButton : VideoOSButtonBase
    {
        public VideoOSIconButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSIconButton"))?["VideoOSIconButton"] as Style;
        
    }
}
