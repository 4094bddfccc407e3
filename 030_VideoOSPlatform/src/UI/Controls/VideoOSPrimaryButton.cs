/*
 * Declares a button whose constructor assigns the Style stored under "VideoOSPrimaryButton" in the
 * theme's merged dictionaries, or null.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSPrimaryButton : VideoOSButtonBase
    {
        public VideoOSPrimaryButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSPrimaryButton"))?["VideoOSPrimaryButton"] as Style;
        
    }
}
