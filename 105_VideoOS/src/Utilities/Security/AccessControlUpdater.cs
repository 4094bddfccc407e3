using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Writes the access list of a folder for <see cref="SecureFolder"/>: the built-in
    /// administrators and, optionally, one account get rights that the folder's files and
    /// subfolders inherit.
    /// </summary>
    internal sealed class AccessControlUpdater
    {
        /// <summary>
        /// What happens to the rules that the folder inherits from its parent.
        /// </summary>
        internal enum InheritanceOption
        {
            /// <summary>
            /// The folder stops inheriting from its parent.
            /// </summary>
            DisableInheritance
        }

        private readonly IDirectoryService _directoryService;

        public AccessControlUpdater(IFileService fileService, IDirectoryService directoryService)
        {
            _directoryService = directoryService ?? throw new ArgumentNullException(nameof(directoryService));
        }

        /// <summary>
        /// Leaves only the built-in administrators' <paramref name="adminRights"/> on the folder.
        /// </summary>
        public void SetDirectoryAccessControl(string folderPath, IList<FileSystemRights> adminRights, InheritanceOption inheritanceOption)
        {
            var security = _directoryService.GetAccessControl(folderPath);
            ApplyInheritance(security, inheritanceOption, false);
            RemoveExplicitRules(security);
            AddRule(security, new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), adminRights);
            _directoryService.SetAccessControl(folderPath, security);
        }

        /// <summary>
        /// Gives the built-in administrators <paramref name="adminRights"/> and
        /// <paramref name="accountValue"/> (a SID such as S-1-5-20, or an account name)
        /// <paramref name="accountRights"/>. With <paramref name="exclusive"/> every other rule is
        /// removed; otherwise the rules already on the folder stay.
        /// </summary>
        public void SetDirectoryAccessControl(string folderPath, string accountValue, IList<FileSystemRights> accountRights,
                                              IList<FileSystemRights> adminRights, InheritanceOption inheritanceOption, bool exclusive)
        {
            var security = _directoryService.GetAccessControl(folderPath);
            ApplyInheritance(security, inheritanceOption, !exclusive);
            if (exclusive)
            {
                RemoveExplicitRules(security);
            }
            AddRule(security, new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), adminRights);
            AddRule(security, ToIdentity(accountValue), accountRights);
            _directoryService.SetAccessControl(folderPath, security);
        }

        private static void ApplyInheritance(DirectorySecurity security, InheritanceOption inheritanceOption, bool keepInheritedRules)
        {
            if (inheritanceOption == InheritanceOption.DisableInheritance)
            {
                // keepInheritedRules turns the inherited rules into explicit ones instead of
                // dropping them.
                security.SetAccessRuleProtection(true, keepInheritedRules);
            }
        }

        private static void RemoveExplicitRules(DirectorySecurity security)
        {
            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, false, typeof(SecurityIdentifier)))
            {
                security.RemoveAccessRuleSpecific(rule);
            }
        }

        private static void AddRule(DirectorySecurity security, IdentityReference identity, IList<FileSystemRights> rights)
        {
            var combined = rights.Aggregate((FileSystemRights)0, (all, right) => all | right);
            security.AddAccessRule(new FileSystemAccessRule(identity, combined,
                                                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                            PropagationFlags.None, AccessControlType.Allow));
        }

        private static IdentityReference ToIdentity(string accountValue)
        {
            if (accountValue.StartsWith("S-", StringComparison.OrdinalIgnoreCase))
            {
                return new SecurityIdentifier(accountValue);
            }
            return new NTAccount(accountValue);
        }
    }
}
