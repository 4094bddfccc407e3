using System.Linq;
using System.Windows;
using VideoOS.Platform.UI.ThemeManager;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSEditableComboToggleButton : VideoOSToggleButtonBase
    {
        /// <summary>
        /// Takes its Style from the first merged dictionary holding the key, or null.
        /// </summary>
        public VideoOSEditableComboToggleButton() => Style = ThemeManager.ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSEditableComboToggleButton"))?["VideoOSEditableComboToggleButton"] as Style;
    }
}
