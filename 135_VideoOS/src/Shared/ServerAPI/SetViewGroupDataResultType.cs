namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Result type from SaveData call, model with SOAP definition.
    /// </summary>
    public enum SetViewGroupDataResultType
    {
        /// <summary>
        /// Unspecified error.
        /// </summary>
        UnspecifiedError = 0,
        /// <summary>
        /// Call successfull, return data is valid.
        /// </summary>
        Success = 1,
        /// <summary>
        /// Save not possible, this is a read only server.
        /// </summary>
        ReadOnlyError = 2,
        /// <summary>
        /// Save not possible, modified by other client.
        /// </summary>
        ModifiedError = 3,

    }
}
