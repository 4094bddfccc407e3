using System.Linq;
using System.Windows;
using VideoOS.Platform.UI.ThemeManager;

namespace VideoOS.Platform.UI.Controls
{
    //toggle button version of pure icon button
    public class VideoOSIconButtonToggle : VideoOSToggleButtonBase
    {
        /// <summary>
        /// Uses its own style key rather than VideoOSIconButton's, and is null when no dictionary
        /// has it.
        /// </summary>
        public VideoOSIconButtonToggle() => Style = ThemeManager.ThemeManager.Instance.StylesDictionary.MergedDictionaries.FirstOrDefault(d => d.Contains("VideoOSIconButtonToggle"))?["VideoOSIconButtonToggle"] as Style;
        
    }
}
