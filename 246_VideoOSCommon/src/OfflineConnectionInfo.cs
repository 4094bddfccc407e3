using System.Collections.Generic;
using System.Windows;

namespace VideoOS.Common
{
    /// <summary>
    /// Connection information passed along with a login event
    /// </summary>
    public class OfflineConnectionInfo : IConnectionInfo, Login.IOfflineConnectionInfo
    {
        /// <summary>
        /// The login callback
        /// </summary>
        public LoginCallback LoginCallback { get; set; }

        /// <summary>
        /// Get/Set project name that will be used to connect to an offline project
        /// </summary>
        public string ProjectName
        {
            // The setters store whatever they are given; null is not checked.
            get { return _projectName; }
            set { _projectName = value; }
        }
        private string _projectName;

        /// <summary>
        /// Get/Set project password that will be used when connecting to an offline project
        /// </summary>
        public string ProjectPassword
        {
            get { return _projectPassword; }
            set { _projectPassword = value; }
        }
        private string _projectPassword;

        /// <summary>
        /// Gets how to get the password for the user.
        /// </summary>
        public IList<OfflinePasswordSourceInfo> PasswordSourceInfos
        {
            // Callers get the live list, not a copy. Entries are added to this list, and the
            // property has no setter.
            get { return _passwordSourceInfos; }
        }
        private List<OfflinePasswordSourceInfo> _passwordSourceInfos;

        /// <summary>
        /// If true then the user did press the cancel button
        /// </summary>
        public bool IsCanceled
        {
            get { return _isCancelled; }
            set { _isCancelled = value; }
        }
        /// <summary>
        /// Volatile, because cancellation may be set on one thread and read on another without a
        /// lock.
        /// </summary>
        private volatile bool _isCancelled;

        /// <summary>
        /// Create a OfflineConnectionInfo with no information
        /// </summary>
        public OfflineConnectionInfo()
        {
            // Made here so PasswordSourceInfos is never null.
            _passwordSourceInfos = new List<OfflinePasswordSourceInfo>();
        }

        /// <summary>
        /// Create a OfflineConnectionInfo that the front page's login worker opens through the given callback
        /// </summary>
        public OfflineConnectionInfo(Login.AsyncLoginCallback<Login.IOfflineConnectionInfo> asyncLoginCallback)
            : this()
        {
            AsyncLoginCallback = asyncLoginCallback;
        }

        /// <summary>
        /// The login callback of the front page's login worker
        /// </summary>
        public Login.AsyncLoginCallback<Login.IOfflineConnectionInfo> AsyncLoginCallback { get; }
    }
}
