namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <summary>
    /// The build information of this assembly that its log names at start (the event server's
    /// version, as the other event server assemblies state it).
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major = @"23";
        internal const string Minor = @"2";
        internal const string Build = @"30";
        internal const string Revision = @"1";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
