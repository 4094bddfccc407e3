using System;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Base Authentication info class
    /// </summary>
    public abstract class AuthenticationInfo
    {
        /// <summary>
        /// The type of authentication
        /// </summary>
        public abstract ConnectionAuthenticationType ConnectionType { get; }
        /// <summary>
        /// string representing the Login Provider Id
        /// </summary>
        public abstract string LoginProviderId { get; set; }
        /// <summary>
        /// The name of the authentication. Defaults to throwing an exception for get or set.
        /// </summary>
        public virtual string Name
        {
            get
            {
                // The base has no name. Subclasses that are shown in lists must override Name,
                // because ToString calls it and would throw.
                throw new InvalidOperationException("Get Name not supported.");
            }
            set
            {
                throw new InvalidOperationException("Set Name not supported.");
            }
        }
        /// <summary>
        /// Indicates if the authentication is enabled. 
        /// </summary>
        public virtual bool Enabled
        {
            get 
            {
                // Subclasses that can be disabled must override both the getter and the setter,
                // because the base setter always throws.
                return true;    // base class is always enabled
            }
            set
            {
                throw new InvalidOperationException("Set Enabled not supported.");
            }
        }

        /// <summary>
        /// Gets label of user name field.
        /// </summary>
        public abstract string UserLabel { get; }

        /// <summary>
        /// Gets label of password field.
        /// </summary>
        public abstract string PasswordLabel { get; }

        /// <summary>
        /// Indicates if authentication mode uses user name.
        /// </summary>
        public abstract bool SupportUserName { get; }

        /// <summary>
        /// Indicates if authentication mode uses password.
        /// </summary>
        public abstract bool SupportPassword { get; }

        /// <summary>
        /// String representing the authentication method - used and displayed in the dropdown menus
        /// </summary>
        /// <returns>A string containing the Name of the authentication</returns>
        public override string ToString()
        {
            // This throws InvalidOperationException unless Name is overridden, so every subclass
            // shown in a dropdown needs its own Name.
            return Name;
        }        
    }
}
