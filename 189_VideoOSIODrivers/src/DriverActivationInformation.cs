namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Where a driver class is created from: the assembly file, the class name in it, and the
    /// driver's tag (a plug-in driver's file name).
    /// </summary>
    public class DriverActivationInformation
    {
        public DriverActivationInformation(string assemblyFileLocation, string assemblyClassName, string tag)
        {
            AssemblyFileLocation = assemblyFileLocation;
            AssemblyClassName = assemblyClassName;
            Tag = tag;
        }

        public string AssemblyFileLocation { get; }

        public string AssemblyClassName { get; }

        public string Tag { get; }
    }
}
