using System;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Private validation interface.
    /// </summary>
    internal interface IValidation<T> : IDisposable
    {
        /// <summary>
        /// Given a specific validation item, validate an identity.
        /// </summary>
        /// <returns>The validated user or null otherwise.</returns>
        IUser Validate(T validationItem);
    }
}
