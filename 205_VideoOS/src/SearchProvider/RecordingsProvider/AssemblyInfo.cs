using System.Reflection;

namespace VideoOS.SearchProvider.RecordingsProvider
{
    /// <summary>
    /// For the Maintenance, Update and About features to work it is mandatory to
    /// have an AssemblyInfo.cs file in each assembly that is part of the Plugin.
    /// 
    /// You can either copy this file into the plugin project,
    /// or you can make a link to this file.
    /// Use 'right-click on project ', Add/Existing Item.., and find this file.
    /// Then press the arrow at the right side of 'Add', and choose Add As Link.
    /// 
    /// It is recommended to use a shared file for all plugins, as it will ensure the highest degree of
    /// consistency.
    /// </summary>
    /// 

    abstract class AssemblyInfo
    {
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string ProductName = "VideoOS";
        internal const string Description = "Component";
        internal const string Comments = "";
        internal const string FullDescription = "Component";
    }
}
