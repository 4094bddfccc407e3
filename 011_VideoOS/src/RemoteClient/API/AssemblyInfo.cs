namespace VideoOS.RemoteClient.API
{
    internal abstract class AssemblyInfo
    {
        
        /// <summary>
        /// Assembly version
        /// </summary>
        internal const string AssemblyVersion = "1.0.0.0";
        /// <summary>
        /// Assembly title
        /// </summary>
        internal const string ProductName = "VideoOS";
        /// <summary>
        /// Assembly description
        /// </summary>
        internal const string Description = "Client Component";
        /// <summary>
        /// Assembly comments
        /// </summary>
        internal const string Comments = "";
        /// <summary>
        /// Assembly full description
        /// </summary>
        internal const string FullDescription = "Client Component";

    }
}
