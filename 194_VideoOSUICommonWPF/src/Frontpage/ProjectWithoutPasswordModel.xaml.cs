using System.ComponentModel;
using System.Windows.Controls;
using VideoOS.Common.Login;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// This is the model object for the front page view that is used when opening a project
    /// with no password set.
    /// </summary>
    public class ProjectWithoutPasswordModel : OfflineLoginModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the ProjectWithoutPasswordModel class.
        /// </summary>
        public ProjectWithoutPasswordModel(IOfflineConnectionInfo openProjectInfo)
            : base(openProjectInfo)
        {
        }

        /// <summary>
        /// Get whether auto login is enabled or not
        /// </summary>
        public override bool AutoLogin => true;

        internal override void LoginConnectedCompleted(object sender, ConnectEventArgs e)
        {
            // This is cleared first, so a later Cancel closes instead of going to the finished
            // worker.
            IsConnecting = false;
            var openProjectResult = e.DialogLoginResult as OpenProjectResult;

            if (openProjectResult != null && openProjectResult.DatabaseErrors.Count > 0)
            {
                // The error dialog is shown before ConnectCompleted is raised.
                ShowProjectErrorDialog(openProjectResult);
            }
            FireConnectedCompletedEvent(e);
        }

        internal override void LoginCancelledCompleted(object sender, System.EventArgs e)
        {
            // There are no controls to re-enable. The base has already cleared progress and reset
            // the button text.
            IsConnecting = false;
        }

        internal override void LoginErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            IsConnecting = false;
            var openProjectResult = e.DialogLoginResult as OpenProjectResult;
            if (openProjectResult != null && openProjectResult.DatabaseErrors.Count > 0)
            {
                ShowProjectErrorDialog(openProjectResult);
            }
            // The error text is shown as status. Afterwards the base closes if the error is
            // unrecoverable.
            UpdateProgress(0, e.Exception.Message);
        }

        /// <summary>
        /// Gets the view
        /// </summary>
        public override UserControl View => new ProjectWithoutPasswordControl
        {
            DataContext = this
        };
    }
}
