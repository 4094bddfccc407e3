/*
 * Modal window that presents a search filter edit control. The two-argument constructor puts the
 * control into EditControlPresenter and builds a localized title around the filter name. It hides
 * the minimize and maximize buttons once the native window exists. After the first render, the
 * current size becomes the minimum, so the user can enlarge the window but not shrink it below the
 * control's initial layout.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DialogAttributeEditor
{
    /// <summary>
    /// Interaction logic for DialogAttributeEditorHost.xaml
    /// </summary>
    public partial class DialogAttributeEditorHost : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DialogAttributeEditorHost()
        {
            InitializeComponent();
        }

        public DialogAttributeEditorHost(
            [VideoOS.UI.Common.WPF.Annotations.NotNull] SearchFilterEditControl editControl,
            [VideoOS.UI.Common.WPF.Annotations.NotNull] string title)
            : this()
        {
            // The discards only serve to throw ArgumentNullException early for null arguments.
            _ = editControl ?? throw new ArgumentNullException(nameof(editControl));
            _ = title ?? throw new ArgumentNullException(nameof(title));

            Title = string.Format(CultureInfo.CurrentCulture, Strings.AttributeEditorWinFormsHost_Title, title);

            EditControlPresenter.Content = editControl;
            // The native window handle exists only from SourceInitialized on, so the buttons are
            // hidden there and not in the constructor.
            SourceInitialized += (sender, args) => VideoOS.UI.Common.WPF.Utils.WindowExtensions.NativeMethods.HideMinimizeAndMaximizeButtons(this);
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // The actual size is known only after rendering, so it is captured here as the lower
            // bound.
            MinHeight = ActualHeight;
            MinWidth = ActualWidth;
        }

        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
