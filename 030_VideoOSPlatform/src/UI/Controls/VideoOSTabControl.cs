/*
 * Declares an abstract tab control base, a plain tab item base, and a concrete vertical tab
 * control and tab item. The two bases set no style. Each concrete type's constructor looks up a
 * Style under its own class name in the theme's merged dictionaries and gets null if no dictionary
 * holds that key, so the control then falls back to the default WPF look.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public abstract class VideoOSTabBase : System.Windows.Controls.TabControl { protected VideoOSTabBase() { } }
    public class VideoOSTabItemBase : System.Windows.Controls.TabItem { }
    public class VideoOSVerticalSimpleTabItem : VideoOSTabItemBase
    {
        public VideoOSVerticalSimpleTabItem() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSVerticalSimpleTabItem"))?["VideoOSVerticalSimpleTabItem"] as Style;
    }
    public class VideoOSVerticalSimpleTabs : VideoOSTabBase
    {
        public VideoOSVerticalSimpleTabs() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSVerticalSimpleTabs"))?["VideoOSVerticalSimpleTabs"] as Style;
    }
}
