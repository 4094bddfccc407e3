using System.Security;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Represents the content of a Service User Installer Page.
    /// </summary>
    public class ServiceUserPageContent
    {
        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        public string ServiceName { get; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public SecureString Password { get; set; }

        /// <summary>
        /// Gets the subscription rank. Lower values will be presented first in the installation wizard.
        /// </summary>
        public int Rank { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceUserPageContent"/> class.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="rank">The page rank. Lower values will be presented first in the installation wizard.</param>
        public ServiceUserPageContent(string serviceName, string userName, SecureString password, int rank)
        {
            // Password is held by reference, not copied; disposing it elsewhere affects this
            // content.
            ServiceName = serviceName;
            UserName = userName;
            Password = password;
            Rank = rank;
        }

        /// <summary>
        /// Performs validation of the content, before wizard continues to the next page. Override in derived classes to add validation logic.
        /// </summary>
        /// <returns>Returns true when username is not null or empty.</returns>
        public virtual bool Validate()
        {
            // Only the user name is checked; an empty or null Password still passes.
            return !string.IsNullOrEmpty(UserName);
        }
    }
}
