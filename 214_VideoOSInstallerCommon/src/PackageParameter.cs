/*
 * Plain target and value pair implementing IPackageParameter; both properties stay writable, and
 * the debugger display shows it as Target -> Value.
 */
using System.Diagnostics;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.Common
{
    [DebuggerDisplay("PackageParameter: {Target} -> {Value}")]
    public class PackageParameter : IPackageParameter
    {
        public PackageParameter(string target, string value)
        {
            Target = target;
            Value = value;
        }

        public string Target { get; set; }
        public string Value { get; set; }
    }
}
