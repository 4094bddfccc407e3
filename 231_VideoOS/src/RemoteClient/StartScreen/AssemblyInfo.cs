using System;
using System.Reflection;
using System.Resources;

[assembly: AssemblyTitle(VideoOS.RemoteClient.StartScreen.AssemblyInfo.FullDescription)]
[assembly: AssemblyVersion(VideoOS.RemoteClient.StartScreen.AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyDescription(VideoOS.RemoteClient.StartScreen.AssemblyInfo.FullDescription)]
[assembly: AssemblyCulture("")]

namespace VideoOS.RemoteClient.StartScreen
{
    /// <summary>
    /// Do not reference any implementation in this assembly,
    /// since then this assembly would have to be private
    /// so that the information will not be shared with other assemblies.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        // Information about this assembly is defined by the following
        // attributes.

        // It is the first part of the Description Attribute

        internal const string AssemblyVersion = "1.0.0.0";

        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = Description;

    }
}
