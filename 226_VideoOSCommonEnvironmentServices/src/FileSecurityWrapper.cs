/*
 * Holds a FileSecurity descriptor and forwards access-rule edits and queries to it behind
 * IFileSecurity. Edits change only this in-memory descriptor, exposed as Inner, until it is
 * applied to a file through the platform's access-control API.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.AccessControl;
using System.Runtime.Versioning;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    [ExcludeFromCodeCoverage]
    public class FileSecurityWrapper : IFileSecurity
    {
        public FileSecurityWrapper(FileSecurity inner)
        {
            Inner = inner;
        }

        public FileSecurity Inner { get; }

        public void AddAccessRule(FileSystemAccessRule accesRule)
        {
            Inner.AddAccessRule(accesRule);
        }

        public bool RemoveAccessRule(FileSystemAccessRule accessRule)
        {
            // Returns false when no matching rule was found to remove.
            return Inner.RemoveAccessRule(accessRule);
        }

        public void SetAccessRuleProtection(bool isProtected, bool preserveInheritance)
        {
            // isProtected true blocks inherited rules; preserveInheritance then decides whether
            // they are copied in as explicit rules or dropped.
            Inner.SetAccessRuleProtection(isProtected, preserveInheritance);
        }

        public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, System.Type targetType)
        {
            return Inner.GetAccessRules(includeExplicit, includeInherited, targetType);
        }
    }
}
