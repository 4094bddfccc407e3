/*
 * Edits the access rules of a file's security descriptor: adding, removing and listing rules, and
 * turning inheritance protection on or off.
 */
using System;
using System.Security.AccessControl;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IFileSecurity
    {
        void AddAccessRule(FileSystemAccessRule accesRule);
        bool RemoveAccessRule(FileSystemAccessRule accessRule);
        AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited,
            Type targetType);
        void SetAccessRuleProtection(bool isProtected, bool preserveInheritance);
    }
}
