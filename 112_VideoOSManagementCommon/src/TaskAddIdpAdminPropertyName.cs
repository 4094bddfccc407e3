namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for tasks concerned with adding IDP administrators.
    /// </summary>
    public static class TaskAddIdpAdminPropertyName
    {
        /// <summary>
        /// Specified by the user when calling AddNonDirectoryIdpAdministratorsTask.
        /// The unique name of the administrator to add.
        /// </summary>
        public const string AdminId = "adminId";
    }
}
