/*
 * Defines an abstract check box base that adds a CheckBoxSize dependency property (default
 * Regular), plus two concrete controls that take their look from the theme. Each concrete
 * constructor scans the merged dictionaries of ThemeManager.Instance.StylesDictionary for the
 * first one containing its own key and assigns that Style; if no dictionary holds the key, Style
 * is set to null.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{

    public abstract class CheckBoxBase : System.Windows.Controls.CheckBox
    {
        protected CheckBoxBase() { }
        // Using a DependencyProperty as the backing store for CheckBoxSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CheckBoxSizeProperty =
            DependencyProperty.Register("CheckBoxSize", typeof(CheckBoxSize), typeof(CheckBoxBase), new PropertyMetadata(CheckBoxSize.Regular));

        public CheckBoxSize CheckBoxSize
        {
            get => ((CheckBoxSize)GetValue(CheckBoxSizeProperty));
            set => SetValue(CheckBoxSizeProperty, value);
        }
    }

    public class VideoOSCheckBox : CheckBoxBase
    {
        public VideoOSCheckBox() {
            // Reading ThemeManager.Instance builds the manager on first use, and building it loads
            // the theme dictionaries before this lookup runs.
            Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSCheckBox"))?["VideoOSCheckBox"] as Style; }
    }

    public class VideoOSToggleSwitch: CheckBoxBase
    {
        public VideoOSToggleSwitch() {
            // Same lookup as VideoOSCheckBox, keyed by "VideoOSToggleSwitch".
            Style = ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSToggleSwitch"))?["VideoOSToggleSwitch"] as Style; }

    }
}
