using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Logic for control panel top bar.
    /// </summary>
    public partial class TopPanel : UserControl
    {
        /// <summary>
        /// Identifying the DependencyProperty Title.  Used to enable data binding to the Title property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TopPanel), new UIPropertyMetadata("Add title..."));

        /// <summary>
        /// Identifying the DependencyProperty IsInSetupState.  Used to enable data binding to the IsInSetupState property.
        /// </summary>
        public static readonly DependencyProperty IsInSetupStateProperty =
            DependencyProperty.Register("IsInSetupState", typeof(bool), typeof(TopPanel), new UIPropertyMetadata(false));


        /// <summary>
        /// Event reporting that the open toggle state has been changed.
        /// </summary>
        public event EventHandler IsOpenToggleCheckedChanged;

        /// <summary>
        /// The title shown in the top panel topic bar.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); } 
        }

        /// <summary>
        /// Flag indicating if system are currently in setup mode.
        /// </summary>
        public bool IsInSetupState
        {
            get { return (bool)GetValue(IsInSetupStateProperty); }
            set { SetValue(IsInSetupStateProperty, value); }
        }

        /// <summary>
        /// Identifying the DependencyProperty ImageSource.  Used to enable data binding to the ImageSource property.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(TopPanel), new PropertyMetadata());

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }


        /// <summary>
        /// Flag if the content of the topPanel are collapsed
        /// </summary>
        public bool IsCollapsed
        {
            // Collapsed means the toggle is unchecked. This throws if IsChecked is ever null,
            // which LayoutRoot_Click keeps as null.
            get => !_openToggle.IsChecked.Value;
            set
            {
                // The change event is raised only on a real change. Setting IsChecked also raises
                // Checked or Unchecked, so subscribers receive the event twice per change.
                if (IsCollapsed != value)
                {
                    _openToggle.IsChecked = !value;
                    OnIsOpenToggleCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Creates a TopPanel.
        /// </summary>
        public TopPanel()
        {
            // Registers with the theme and hooks the workspace state before InitializeComponent,
            // so IsInSetupState is correct before the XAML bindings first read it.
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            Application.ControllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += (s, e) =>
            {
                IsInSetupState = e.WorkSpaceState == WorkSpaceState.Setup;
            };
            // Sets the initial value, since the state-change handler only runs on later changes.
            IsInSetupState = Application.ControllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;

            InitializeComponent();

            // The HWND target exists only once the control is attached to a window, so rendering
            // is switched to software in Loaded. This setting applies to the whole hosting window,
            // not just this control.
            this.Loaded += (a, b) =>
            {
                PresentationSource presentationSource = PresentationSource.FromVisual(this);

                if (presentationSource != null)
                {
                    HwndTarget hwndTarget = presentationSource.CompositionTarget as HwndTarget;

                    if (hwndTarget != null)
                    {
                        hwndTarget.RenderMode = RenderMode.SoftwareOnly;
                    }
                }
            };

            // Both the Checked and Unchecked handlers route to the same notification, so either
            // direction raises IsOpenToggleCheckedChanged.
            _openToggle.Checked += _openToggle_CheckedChanged;
            _openToggle.Unchecked += _openToggle_CheckedChanged;

            // Binds the XAML to this control's own dependency properties, such as Title and
            // ImageSource.
            this.DataContext = this;

        }


        private void _openToggle_CheckedChanged(object sender, RoutedEventArgs e)
        {
            OnIsOpenToggleCheckedChanged();
        }

        void LayoutRoot_Click(object sender, RoutedEventArgs e)
        {
            // A click anywhere on the bar flips the toggle. An indeterminate (null) state is left
            // unchanged.
            _openToggle.IsChecked = _openToggle.IsChecked == null ? (bool?)null : !_openToggle.IsChecked;
        }

        void _openToggle_Click(object sender, RoutedEventArgs e)
        {
            // Marks the toggle's click as handled so it does not bubble to LayoutRoot. Otherwise
            // LayoutRoot_Click would flip the toggle a second time and undo the user's click.
            e.Handled = true;
        }

        //*************************************
        // OnXXXX methods
        //*************************************
        /// <summary>
        /// Fires the <see cref="IsOpenToggleCheckedChanged"/> event.
        /// </summary>
        /// <remarks>Override this method to get the event call even in derived classes.</remarks>
        protected virtual void OnIsOpenToggleCheckedChanged()
        {
            if (IsOpenToggleCheckedChanged != null)
                IsOpenToggleCheckedChanged(this, new EventArgs());
        }
    }
}
