using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Indicates that there are issues with the <see cref="ACConfiguration"/> class.
    /// </summary>
    public sealed class ACConfigurationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ACConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public ACConfigurationException(string message): base(message)
        {
            
        }
    }
}
