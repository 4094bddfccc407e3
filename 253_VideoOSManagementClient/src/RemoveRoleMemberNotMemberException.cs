namespace VideoOS.Management.Client
{
    /// <summary>
    /// Thrown if a remove member operation fails because the member is not a member of the target role.
    /// </summary>
    public class RemoveRoleMemberNotMemberException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveRoleMemberNotMemberException"/> class.
        /// </summary>
        public RemoveRoleMemberNotMemberException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveRoleMemberNotMemberException"/> class.
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The exception causing this exception</param>
        public RemoveRoleMemberNotMemberException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
