/*
 * Hosts a Windows Forms ContentGridForm inside a WindowsFormsHost, next to a message area that is
 * initialized with the controller manager. A WPF element can take the grid's place for a time:
 * SetWpfControl adds it to the main grid and hides the host, and RemoveWpfControl takes it out and
 * shows the host again. Dispose releases the form, the host and the message area.
 */
using System.Windows;
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Interaction logic for ContentGridControl.xaml
    /// </summary>
    public partial class ContentGridControl : UIComponentControlBase, System.IDisposable
    {
        private ContentGridForm _gridForm = null;
        private FrameworkElement _wpfCtrl = null;

        public ContentGridControl(ControllerManager controllerManager)
            : base()
        {
            InitializeComponent();

            _messageArea.Initialize(controllerManager);
            _gridForm = new ContentGridForm();
            _winFormHost.Child = _gridForm;
        }

        internal ContentGridForm GridForm
        {
            get { return _gridForm; }
        }

        /// <summary>
        /// Only the latest element is remembered, so RemoveWpfControl needs to run before another
        /// element is set; otherwise the earlier element stays in the grid.
        /// </summary>
        internal void SetWpfControl(FrameworkElement ctrl)
        {
            _wpfCtrl = ctrl;
            _mainGrid.Children.Add(_wpfCtrl);
            // The host is hidden rather than covered, because a hosted Windows Forms window is
            // drawn above WPF content in the same area.
            _winFormHost.Visibility = Visibility.Hidden;
        }

        internal void RemoveWpfControl()
        {
            if (_wpfCtrl != null)
            {
                _mainGrid.Children.Remove(_wpfCtrl);
                _wpfCtrl = null;
            }
            if (_winFormHost != null)
            {
                if (_winFormHost.Visibility != Visibility.Visible)
                {
                    _winFormHost.Visibility = Visibility.Visible;
                }
            }
        }
        #region Dispose pattern using IDisposable

        public void Dispose() 
        {
             Dispose(true);
             System.GC.SuppressFinalize(this);         
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The form is disposed and nulled first. The host's Child is then cleared before
                // the host itself is disposed, so the host no longer refers to the disposed form.
                if (_gridForm != null && !_gridForm.IsDisposed)
                {
                    _gridForm.Dispose();
                    _gridForm = null;
                }

                if (_winFormHost != null)
                {
                    _winFormHost.Child = null;
                    _winFormHost.Dispose();
                    _winFormHost = null;
                }

                if (_messageArea != null)
                {
                    _messageArea.Dispose();
                }
            }
        }
        #endregion
    }
}
