using System;

namespace VideoOS.Configuration
{
    //
    // The following constants need to be CLS types, so they are redefined here to control that the types used are CLS-compliant.
    //
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Generated code.")]
    internal abstract class AssemblyInfo
    {
        #region Public Constants

        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description = "Outgoing Audio Plugin Component";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "Outgoing Audio Plugin Component";
        #endregion
    }
}
