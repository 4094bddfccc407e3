namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for tasks concerned with deleting IDP users.
    /// </summary>
    public static class TaskDeleteIdpUserPropertyName
    {
        /// <summary>
        /// Identifiers (cast to strings) of the IDP users to be deleted.
        /// </summary>
        public const string Id = "id";
    }
}
