/*
 * Declares a button whose constructor takes its Style from the first merged theme dictionary
 * containing "VideoOSPrimaryDestructiveButton", or null if absent.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSPrimaryDestructiveButton : VideoOSButtonBase
    {
        public VideoOSPrimaryDestructiveButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSPrimaryDestructiveButton"))?["VideoOSPrimaryDestructiveButton"] as Style;
        
    }
}
