/*
 * Declares the contracts for owner-information entries and basic users, each paired with a
 * collection interface that enumerates its items, finds one by Guid, tests presence with Contains
 * and creates a new item under a Guid the caller supplies.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public interface IBasicOwnerInfo
    {
        Guid Id { get; }
        string Tag { get; }
        string Value { get; }
        string Order { get; }
        void Update(string tag, string value, string order);
        void Delete();
    }

    public interface IBasicOwnerInfoCollection : IEnumerable<IBasicOwnerInfo>
    {
        IBasicOwnerInfo this[Guid id] { get; }
        bool Contains(Guid id);
        IBasicOwnerInfo CreateBasicOwnerInfo(Guid id, string name, string property, string order);
    }

    public interface IBasicUser
    {
        Guid Id { get; }
        string Sid { get; }
        string Name { get; }
        string Description { get; }
        bool ForcePasswordChange { get; }
        UIBasicUserStatus Status { get; }
        bool LockedOutBySystem { get; }
        DateTime? LockoutEnd { get; }
        bool IsExternal { get; }
        void ChangePassword(string newPassword);
        /// <summary>
        /// Takes admin lockout and clearing of a system lockout as two separate flags, while
        /// LockedOutBySystem and LockoutEnd are read-only here.
        /// </summary>
        void Update(string description, bool forcePasswordChange, bool lockedOutByAdmin, bool removeSystemLockout);
        void Delete();
        Claim[] QueryUserClaims();
    }

    public interface IBasicUserCollection : IEnumerable<IBasicUser>
    {
        IBasicUser this[Guid id] { get; }
        bool Contains(Guid id);
        /// <summary>
        /// Creating takes the password and an initial lockout state, which Update does not take.
        /// </summary>
        IBasicUser CreateBasicUser(Guid id, string name, string description, string password, bool forcePasswordChange, bool isLockedOut);
    }
}
