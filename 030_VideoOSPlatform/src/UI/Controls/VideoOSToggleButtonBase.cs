using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS toggle buttons. IsCheckedChanged is raised once for every change of
    /// IsChecked, whether it is checked, unchecked or set to indeterminate.
    /// </summary>
    public abstract class VideoOSToggleButtonBase : ToggleButton
    {
        static VideoOSToggleButtonBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonBase), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonBase)));
            ThemeManager.InitializeThemingSystem();
        }

        internal VideoOSToggleButtonBase()
        {
        }

        public event EventHandler IsCheckedChanged;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsCheckedProperty)
            {
                IsCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSToggleButtonBaseAutomationPeer(this);
        }
    }
}
