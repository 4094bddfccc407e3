namespace VideoOS.RemoteClient.ServiceChannel
{
    //When a new version of this file is generated, the visibility of the class should be set back to internal!!
    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";

        internal const string FullDescription = Description;
    }
}
