using System;
using System.Collections.ObjectModel;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Raised for a 400 whose "reason" extension is ModelValidationError; Arguments lists the names
    /// of the fields that failed.
    /// </summary>
    public class InvalidArgumentsException : IdpException
    {
        /// <summary>
        /// Contains a list of all the arguments that caused the exception.
        /// </summary>
        public Collection<string> Arguments { get; } = new Collection<string>();

        /// <summary>
        /// Create a new <see cref="InvalidArgumentsException"/>
        /// </summary>
        /// <param name="errors"><see cref="Errors"/></param>
        /// <exception cref="ArgumentNullException"><see cref="errors"/> is null</exception>
        /// <exception cref="ArgumentException"><see cref="errors"/> does not contain 'extensions' or the 'extensions' do not contain the correct 'reason'</exception>
        internal InvalidArgumentsException(ErrorResponse errors)
            : base(400, errors?.Errors, errors?.Error)
        {
            // These checks run after the base constructor, so a bad reply throws ArgumentException
            // here rather than producing this exception.
            if (errors == null) 
                throw new ArgumentNullException(nameof(errors));
            if (errors.Extensions == null)
                throw new ArgumentException("Errors must contain 'extensions' property.", nameof(errors));
            if (!errors.Extensions.TryGetValue("reason", out var reason))
                throw new ArgumentException("Errors must contain 'reason' extension property.", nameof(errors));
            if (!string.Equals(reason.ToString(), "ModelValidationError"))
                throw new ArgumentException("Errors must have 'reason' model validation error.", nameof(errors));

            // Errors is not checked for null, so a validation reply with no errors field throws
            // NullReferenceException here.
            foreach (var error in errors.Errors)
            {
                Arguments.Add(error.Key);
            }
        }
    }
}
