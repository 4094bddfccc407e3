using VideoOS.Platform.Admin;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// This class is used when the differentiated administration rights are have to be implemented.
    /// </summary>
    public class DifferentiatedAdministrationRights
    {
        /// <summary>
        /// This method returns wheter read acction on the specified item is allowed or not.
        /// </summary>
        /// <param name="itemNode"> The <see cref="VideoOS.Platform.Admin.ItemNode"/> object.</param>
        /// <returns><value>true</value> is action is allowed, otherwise <value>false</value> </returns>
        public virtual bool IsReadAllowed(ItemNode itemNode) { return true; }
        /// <summary>
        /// This method returns wheter create acction on the specified item is allowed or not.
        /// </summary>
        /// <param name="itemNode"> The <see cref="VideoOS.Platform.Admin.ItemNode"/> object.</param>
        /// <returns><value>true</value> is action is allowed, otherwise <value>false</value> </returns>
        public virtual bool IsCreateAllowed(ItemNode itemNode) { return true; }
        /// <summary>
        /// This method returns wheter delete acction on the specified item is allowed or not.
        /// </summary>
        /// <param name="itemNode"> The <see cref="VideoOS.Platform.Admin.ItemNode"/> object.</param>
        /// <returns><value>true</value> is action is allowed, otherwise <value>false</value> </returns>
        public virtual bool IsDeleteAllowed(ItemNode itemNode) { return true; }
        /// <summary>
        /// This method returns wheter edit acction on the specified item is allowed or not.
        /// </summary>
        /// <param name="itemNode"> The <see cref="VideoOS.Platform.Admin.ItemNode"/> object.</param>
        /// <returns><value>true</value> is action is allowed, otherwise <value>false</value> </returns>
        public virtual bool IsEditAllowed(ItemNode itemNode) { return true; }
        /// <summary>
        /// This method should show the message that signals that an action on the specified element is not allowed.
        /// </summary>
        public virtual void ShowNotAllowedDialog()
        {
            // Shown with the WPF message box, so it should be called on a thread that can show UI.
            System.Windows.MessageBox.Show("You are not allowed to perform this action");
        }
    }
}
