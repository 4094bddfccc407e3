namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    /// <summary>
    /// This is the common entry point: the host loads the plug-in type by its assembly-qualified
    /// name from a folder.
    /// </summary>
    public interface IRegistrationContainer
    {
        /// <summary>
        /// Creates A new instance of the Type defined in the given assembly.
        /// after instansiation we compare the Implementation to our interfaces,.
        /// and wraps them in the correct wrapped object
        /// </summary>
        //throws ArgumentException
        //throws System.Security.SecurityException
        //throws System.IO.FileNotFoundException
        //throws System.IO.DirectoryNotFoundException
        void CreateInstance(string assemblyLocation,string assemblyQualifiedName);
    }
}
