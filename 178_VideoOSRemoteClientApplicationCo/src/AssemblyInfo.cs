namespace VideoOS.RemoteClient.Application.Components
{
    // We do not want the static analyzers to complain about not using "implementation" of these string values or naming them.
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "paranoid compiler thinking")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Be default does not exist until first access")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "Be default does not exist until first access")]
    internal abstract class AssemblyInfo    // Do not allow other applications to keep changing these values.
    {
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
        internal const string Comments = "";
        internal const string FullDescription = Description + Comments;
    }
}
