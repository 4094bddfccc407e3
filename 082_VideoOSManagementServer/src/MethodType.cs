namespace VideoOS.Management.Server
{
    /// <summary>
    /// Method types
    /// 
    /// Must match VideoOS.Management.Server.Security.MethodType.
    /// </summary>
    public enum MethodType
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// A normal method.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Extra permission verification needed.
        /// </summary>
        Tool = 2,

        /// <summary>
        /// Extra permission verification needed.
        /// </summary>
        Admin = 3,

        /// <summary>
        /// Method is preventing security checks.
        /// </summary>
        SystemTask = 4,
    }
}
