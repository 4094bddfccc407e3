namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for tasks concerned with changing IDP administrators.
    /// </summary>
    public static class TaskChangeIdpAdminPropertyName
    {
        /// <summary>
        /// Specified by the user when calling ChangeNonDirectoryIdpUsersTask.
        /// The administrator that an operation, identified by OperationType, is to be done on.
        /// </summary>
        public const string Target = "target";

        /// <summary>
        /// Specified by the user when calling ChangeNonDirectoryIdpUsersTask.
        /// The id of the data item that this operation concerns.
        /// </summary>
        public const string Id = "id";

    }
}
