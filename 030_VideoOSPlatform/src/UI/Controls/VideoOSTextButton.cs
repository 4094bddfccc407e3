/*
 * Declares a button whose constructor assigns the Style found under "VideoOSTextButton" in the
 * theme's merged dictionaries, or null.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTextButton : VideoOSButtonBase
    {
        public VideoOSTextButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSTextButton"))?["VideoOSTextButton"] as Style;
        
    }
}
