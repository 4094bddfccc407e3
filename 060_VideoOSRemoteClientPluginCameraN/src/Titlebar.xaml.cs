namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using VideoOS.UI.Common.WPF.Utils.Threading;

    /// <summary>
    /// Title bar with a title and back and home buttons.
    /// </summary>
    internal partial class Titlebar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Titlebar"/> class.
        /// </summary>
        public Titlebar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the back button
        /// </summary>
        internal Button BackButton
        {
            get { return _backButton; }
        }

        /// <summary>
        /// Gets the home button
        /// </summary>
        internal Button HomeButton
        {
            get { return _homeButton; }
        }

        /// <summary>
        /// Gets the title text block
        /// </summary>
        internal TextBlock Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Method to change visibility of the title bar
        /// </summary>
        /// <param name="visibility">visibility param</param>
        internal void SetVisibility(Visibility visibility)
        {
            // SetVisibility may be called from a non-UI thread, so the change is marshalled onto
            // this control's dispatcher; touching _mainGrid from another thread would throw.
            Dispatcher.InvokeOrCall(new Action(() =>
            {
                // Only the grid is hidden, not the UserControl itself, so the control keeps its
                // place in the parent layout unless Collapsed is passed.
                _mainGrid.Visibility = visibility;
            }));
        }
    }
}
