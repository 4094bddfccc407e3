namespace VideoOS.RemoteClient.Plugin.Transact
{
    #region attributes

    #region System Attributes

    internal abstract class AssemblyInfo
    {
        /// <summary>File Version.</summary>
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = "Client Component";
    }
    #endregion

    #endregion
}
