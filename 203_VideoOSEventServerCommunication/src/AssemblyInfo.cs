namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Version information for the assembly.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Used by build script.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Used by build script.")]
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// These values are written by the build script, which is why the unused-field warnings are
        /// suppressed.
        /// </summary>
        internal const string Major = "10";
        internal const string Minor = "1";
        internal const string Build = "1097";
        internal const string Revision = "1";
        internal const string BuildDate = "24-04-2016 20:39:39";

        /// <summary>
        /// Version is Major.Minor.Build.Revision, e.g. 10, 1, 1097, 1 give "10.1.1097.1".
        /// </summary>
        internal const string Version = "10.1.1097.1";
        internal const string FileVersion = "10.1.1097.1"; // Must be 4 parts
        /// <summary>
        /// Kept separate from FileVersion; the file version can change per build while this stays
        /// fixed.
        /// </summary>
        internal const string AssemblyVersion = "1.0.0.0"; // Must be 4 parts
        internal const string Description = "Internal component";

        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Internal component";
    }
}
