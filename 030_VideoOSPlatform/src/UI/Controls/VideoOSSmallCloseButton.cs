/*
 * Declares a button whose constructor assigns the Style from the first merged theme dictionary
 * containing "VideoOSSmallCloseButton", or null otherwise.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSSmallCloseButton : VideoOSButtonBase
    {
        public VideoOSSmallCloseButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSSmallCloseButton"))?["VideoOSSmallCloseButton"] as Style;
        
    }
}
