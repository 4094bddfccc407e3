/*
 * Wraps the management server's basic-user records behind the add-in's IBasicUserCollection and
 * IBasicUser interfaces. The collection reads the server's security section on every call, so it
 * holds no state of its own besides the server reference. Each lookup, enumeration or creation
 * returns a new ClientBasicUser wrapper around a BasicUser. The wrapper reads properties straight
 * through and sends edits back with Update, ChangePassword or Delete. Two static validators check
 * name and password input before a user is created or its password changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class ClientBasicUserCollection : IBasicUserCollection
    {
        /// <summary>
        /// Every member reads users from this server's security section, so results reflect the
        /// server's current list at each call.
        /// </summary>
        ManagementServer _vmoServer;

        public ClientBasicUserCollection(ManagementServer vmoServer)
        {
            _vmoServer = vmoServer;
        }

        #region IBasicUserCollection Members

        public IBasicUser this[Guid id]
        {
            // Returns null for an unknown id instead of throwing, and builds a fresh wrapper on
            // each access.
            get
            {
                if (_vmoServer.SecuritySection.BasicUsers.Contains(id))
                {
                    return new ClientBasicUser(_vmoServer.SecuritySection.BasicUsers[id]);
                }
                else
                {
                    return null;
                }
            }
        }

        public bool Contains(Guid id)
        {
            if (_vmoServer.SecuritySection.BasicUsers.Contains(id))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public IEnumerator<IBasicUser> GetEnumerator()
        {
            // Takes a snapshot: every user present when enumeration starts is wrapped into this
            // list, and later changes on the server are not seen by this enumerator.
            List<ClientBasicUser> basicUsers = new List<ClientBasicUser>();
            foreach (BasicUser basicUser in _vmoServer.SecuritySection.BasicUsers)
            {
                basicUsers.Add(new ClientBasicUser(basicUser));
            }
            // The List enumerator of ClientBasicUser converts to IEnumerator<IBasicUser> through
            // interface covariance, because ClientBasicUser is a reference type that implements
            // IBasicUser.
            return basicUsers.GetEnumerator() as IEnumerator<IBasicUser>;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IBasicUserCollection Members

        public IBasicUser CreateBasicUser(Guid id, string name, string description, string password, bool forcePasswordChange, bool isLockedOut)
        {
            // Fields are set on the new object before Create, so the server receives description,
            // password-change flag and status together in one call.
            BasicUser newBasicUser = new BasicUser(_vmoServer, id, name, password);
            newBasicUser.Description = description;
            newBasicUser.ForcePasswordChange = forcePasswordChange;
            if (isLockedOut)
            {
                newBasicUser.Status = BasicUserStatus.LockedOutByAdmin;
            }
            else
                newBasicUser.Status = BasicUserStatus.Enabled;
            newBasicUser.Create();

            // After Create, the user is looked up again by id. If the id is absent, an
            // ArgumentException is thrown; otherwise the instance stored in the security section
            // is wrapped, not the local object.
            if (!_vmoServer.SecuritySection.BasicUsers.Contains(id))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Basic user {0} already exists", name));
            }
            else
            {
                newBasicUser = _vmoServer.SecuritySection.BasicUsers[id];
                return new ClientBasicUser(newBasicUser);
            }
        }

        public static bool ValidateBasicUser(string name, string password, string repeatPassword, out EnumNewBasicUserErrorMessage errorMessageEnum)
        {
            // Checks stop at the first failure, so only one error is reported, in this order:
            // name, then password, then the repeated password. For example, "cam/01" with a valid
            // password fails with IllegalCharacters.
            errorMessageEnum = EnumNewBasicUserErrorMessage.Unknown;
            if (string.IsNullOrEmpty(name))
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.NameCannotBeEmpty;
                return false;
            }
            // A length of 256 passes and 257 fails; password length follows the same limit.
            if (name.Length > 256)
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.NameTooLong;
                return false;
            }
            char[] notAllowedCharacters = { '?', '/', '#', '[', ']', '{', '}', '\\' };
            char[] nameCharacters = name.ToCharArray();
            for (int i = 0; i < nameCharacters.Length; i++)
            {
                if (Array.IndexOf(notAllowedCharacters, nameCharacters[i]) > -1)
                {
                    errorMessageEnum = EnumNewBasicUserErrorMessage.IllegalCharacters;
                    return false;
                }
            }
            if (string.IsNullOrEmpty(password))
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordCannotBeEmpty;
                return false;
            }
            if (password.Length > 256)
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordTooLong;
                return false;
            }
            // String.Equals compares ordinally and case-sensitively, so "Abc" and "abc" do not
            // match, and a null repeatPassword never matches a non-empty password.
            if (!String.Equals(password, repeatPassword))
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordsDoNotMatch;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the same password rules as ValidateBasicUser, without any name checks, for use
        /// when only the password changes.
        /// </summary>
        public static bool ValidatePassword(string password, string repeatPassword, out EnumNewBasicUserErrorMessage errorMessageEnum)
        {
            errorMessageEnum = EnumNewBasicUserErrorMessage.Unknown;
            if (string.IsNullOrEmpty(password))
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordCannotBeEmpty;
                return false;
            }
            if (password.Length > 256)
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordTooLong;
                return false;
            }
            if (!String.Equals(password, repeatPassword))
            {
                errorMessageEnum = EnumNewBasicUserErrorMessage.PasswordsDoNotMatch;
                return false;
            }
            return true;
        }

        #endregion
    }

    public class ClientBasicUser : IBasicUser
    {
        BasicUser _basicUser;

        public ClientBasicUser(BasicUser basicUser)
        {
            // A null user is rejected here, so every member can dereference _basicUser without a
            // check.
            if (basicUser == null)
                throw new ArgumentNullException("basicUser");
            _basicUser = basicUser;
        }

        #region IBasicUser Members

        public Guid Id
        {
            get { return _basicUser.Id; }
        }

        public string Sid
        {
            get
            {
                return _basicUser.Sid;
            }
        }

        public string Name
        {
            get
            {
                return _basicUser.UserName;
            }
        }

        public string Description
        {
            get
            {
                return _basicUser.Description;
            }
        }

        public bool ForcePasswordChange
        {
            get
            {
                return _basicUser.ForcePasswordChange;
            }
        }

        public UIBasicUserStatus Status
        {
            get
            {
                // Both lockout kinds collapse to LockedOut; LockedOutBySystem tells them apart.
                // Any other status value falls through to Enabled.
                switch (_basicUser.Status)
                {
                    case BasicUserStatus.Enabled:
                        return UIBasicUserStatus.Enabled;
                    case BasicUserStatus.LockedOutByAdmin:
                    case BasicUserStatus.LockedOutBySystem:
                        return UIBasicUserStatus.LockedOut;
                    default:
                        break;
                }
                return UIBasicUserStatus.Enabled;
            }
        }

        public bool LockedOutBySystem
        {
            get
            {
                return _basicUser.Status == BasicUserStatus.LockedOutBySystem;
            }
        }

        public DateTime? LockoutEnd
        {
            get
            {
                return _basicUser.LockoutEnd;
            }
        }

        public bool IsExternal
        {
            get {
				return _basicUser.IsExternal;
			}
		}

        public void ChangePassword(string newPassword)
        {
            _basicUser.ChangePassword(newPassword);
        }

        public void Update(string description, bool forcePasswordChange, bool lockedOutByAdmin, bool removeSystemLockout)
        {
            try
            {
                _basicUser.Description = description;
                _basicUser.ForcePasswordChange = forcePasswordChange;
                // An admin lockout takes precedence over removeSystemLockout. If both flags are
                // false, the current status is kept unchanged.
                if (lockedOutByAdmin)
                {
                    _basicUser.Status = BasicUserStatus.LockedOutByAdmin;
                }
                else if (removeSystemLockout)
                {
                    _basicUser.Status = BasicUserStatus.Enabled;
                }

                _basicUser.Update();
            }
            finally
            {
                // If the object is still dirty after Update, for example because Update threw,
                // Undo discards the pending edits so the cached object does not keep unsaved
                // values.
                if (_basicUser.IsDirty) {
                    _basicUser.Undo();
                }
			}
		}

		public void Delete()
		{
			_basicUser.Delete();
        }

        public VideoOS.Management.VmoClient.Claim[] QueryUserClaims()
        {
            return _basicUser.QueryUserClaims();
        }

		#endregion
	}
}
