/*
 * Wraps a management-client basic user so the add-in can read its account fields, change its
 * password, query its claims, and update or delete it. Each call passes straight to the wrapped
 * object. Update is the only member that combines steps: it sets several properties, saves them,
 * and reverts any that remain pending.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
   public class VmoClientBasicUser {
      /// <summary>
      /// Set once by the constructor and used by every member; a null argument is not checked here.
      /// </summary>
      BasicUser _basicUser;

      public VmoClientBasicUser(BasicUser basicUser) {
         _basicUser = basicUser;
      }

      public Guid Id {
         get {
            return _basicUser.Id;
         }
      }

      public string Sid {
         get {
            return _basicUser.Sid;
         }
      }

      public string Name {
         get {
            return _basicUser.UserName;
         }
      }

      public string Description {
         get {
            return _basicUser.Description;
         }
      }

      public bool ForcePasswordChange {
         get {
            return _basicUser.ForcePasswordChange;
         }
      }

      public BasicUserStatus Status {
         get {
            return _basicUser.Status;
         }
      }

      public DateTime? LockoutEnd {
         get {
            return _basicUser.LockoutEnd;
         }
      }

      public bool IsExternal {
         get {
            return _basicUser.IsExternal;
         }
      }

      public void ChangePassword(string newPassword) {
         _basicUser.ChangePassword(newPassword);
      }

      public Claim[] QueryUserClaims() {
         return _basicUser.QueryUserClaims();
      }


      /// <summary>
      /// Update all properties in one go - if not updated, an Undo is called to cancel changes
      /// </summary>
      public void Update(string description, bool forcePasswordChange, bool lockedOutByAdmin, bool removeSystemLockout) {
         try {
            _basicUser.Description = description;
            _basicUser.ForcePasswordChange = forcePasswordChange;
            // An admin lockout wins over removing a system lockout; with both flags false the
            // status is left as it was.
            if (lockedOutByAdmin) {
               _basicUser.Status = BasicUserStatus.LockedOutByAdmin;
            } else if (removeSystemLockout) {
               _basicUser.Status = BasicUserStatus.Enabled;
            }
            _basicUser.Update();
         } finally {
            // Runs whether or not the save threw, so a failed update leaves no pending edits on
            // the wrapped user for later calls.
            if (_basicUser.IsDirty) {
               _basicUser.Undo();
            }
         }
      }

      public void Delete() {
         _basicUser.Delete();
      }

   }
}
