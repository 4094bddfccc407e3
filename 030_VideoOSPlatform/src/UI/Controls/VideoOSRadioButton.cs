/*
 * Declares a radio button whose constructor assigns the Style found under "VideoOSRadioButton" in
 * the theme's merged dictionaries, or null if no dictionary holds it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSRadioButton : VideoOSRadioButtonBase
    {
        public VideoOSRadioButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSRadioButton"))?["VideoOSRadioButton"] as Style;
    }
}
