/*
 * Declares a toggle button that takes its Style from the first merged theme dictionary containing
 * the "VideoOSEditableComboToggleButton" key, or null if none does.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSEditableComboToggleButton : VideoOSToggleButtonBase
    {
        public VideoOSEditableComboToggleButton() => Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSEditableComboToggleButton"))?["VideoOSEditableComboToggleButton"] as Style;
    }
}
