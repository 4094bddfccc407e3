using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Controls.View;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Shows the icon that <see cref="IconSource"/> describes. Paths without their own fill are
    /// filled with the icon's Foreground. The template must hold a ContentPresenter named PART_Icon.
    /// </summary>
    public sealed class VideoOSIcon : Control
    {
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            nameof(IconSource),
            typeof(VideoOSIconSourceBase),
            typeof(VideoOSIcon),
            new PropertyMetadata(null, (o, args) => ((VideoOSIcon)o).OnIconSourceChanged((VideoOSIconSourceBase)args.OldValue, (VideoOSIconSourceBase)args.NewValue)));

        private ContentPresenter _iconPresenter;

        static VideoOSIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSIcon), new FrameworkPropertyMetadata(typeof(VideoOSIcon)));
            ThemeManager.InitializeThemingSystem();
        }

        public VideoOSIconSourceBase IconSource
        {
            get => (VideoOSIconSourceBase)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _iconPresenter = this.GetTemplateChild<ContentPresenter>("PART_Icon");
            UpdateIcon();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A built-in icon may have another shape right to left.
            if (e.Property == FlowDirectionProperty)
            {
                UpdateIcon();
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSIconAutomationPeer(this);
        }

        private void OnIconSourceChanged(VideoOSIconSourceBase oldSource, VideoOSIconSourceBase newSource)
        {
            if (oldSource != null)
            {
                oldSource.PropertyChanged -= IconSource_PropertyChanged;
            }

            if (newSource != null)
            {
                newSource.PropertyChanged += IconSource_PropertyChanged;
            }

            UpdateIcon();
        }

        private void IconSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            if (_iconPresenter != null)
            {
                _iconPresenter.Content = IconElementFactory.Create(IconSource, this);
            }
        }
    }
}
