namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for tasks concerned with deleting IDP administrators.
    /// </summary>
    public static class TaskDeleteIdpAdminPropertyName
    {
        /// <summary>
        /// Specified by the user when calling DeleteNonDirectoryIdpAdministratorsTask.
        /// Array of identifiers (cast to strings) of administrators to be deleted.
        /// </summary>
        public const string AdminId = "adminId";
    }
}
