using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A general exception thrown in context with username/password
    /// </summary>
    public class UsernamePasswordException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsernamePasswordException"/> class.
        /// Password is probably expired or invalid username/password is specified
        /// </summary>
        public UsernamePasswordException(): base(string.Format(VideoOS.Management.Client.Properties.Resources.UsernamePasswordException))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsernamePasswordException"/> class.
        /// Password is probably expired or invalid username/password is specified
        /// </summary>
        public UsernamePasswordException(Exception innerException) : base(string.Format(VideoOS.Management.Client.Properties.Resources.UsernamePasswordException), innerException)
        {
        }
    }
}
