namespace VideoOS.Management.Client
{
    /// <summary>
    /// Thrown if a add member operation fails because the member is already a member of the target role.
    /// </summary>
    public class AddMemberAlreadyMemberException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddMemberAlreadyMemberException"/> class.
        /// </summary>
        public AddMemberAlreadyMemberException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddMemberAlreadyMemberException"/> class.
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The exception causing this exception</param>
        public AddMemberAlreadyMemberException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
