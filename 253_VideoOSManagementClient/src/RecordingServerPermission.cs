/*
 * Wraps one recording server permission value so that callers can name single permissions, combine
 * them with + into a RecordingServerPermissionSet, or pass one where a set is expected through the
 * implicit conversion. Equality is by Value, not by reference, because each static property builds
 * a new instance on every read.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Value has a private setter and only the internal constructor assigns it, so a permission
    /// never changes after it is built.
    /// </summary>
    public sealed class RecordingServerPermission : IEquatable<RecordingServerPermission>
    {
        #region instance fields
        public RecordingServerPermissionSetValue Value { get; private set; }
        #endregion

        #region public properties
        public static RecordingServerPermission Read
        {
            [DebuggerStepThrough]
            get { return new RecordingServerPermission(RecordingServerPermissionSetValue.Read); }
        }

        public static RecordingServerPermission Write
        {
            [DebuggerStepThrough]
            get { return new RecordingServerPermission(RecordingServerPermissionSetValue.Write); }
        }

        public static RecordingServerPermission AddDevice
        {
            [DebuggerStepThrough]
            get { return new RecordingServerPermission(RecordingServerPermissionSetValue.AddHardware); }
        }

        public static RecordingServerPermission CreateStorage
        {
            [DebuggerStepThrough]
            get { return new RecordingServerPermission(RecordingServerPermissionSetValue.CreateStorage); }
        }

        public static RecordingServerPermission CreateArchive
        {
            [DebuggerStepThrough]
            get { return new RecordingServerPermission(RecordingServerPermissionSetValue.CreateArchive); }
        }
        #endregion

        #region constructors
        internal RecordingServerPermission(RecordingServerPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }
        #endregion

        #region operators
        /// <summary>
        /// Builds a set holding both bits; adding the same permission twice, as in Read + Read,
        /// gives a set with only the Read bit.
        /// </summary>
        public static RecordingServerPermissionSet operator + (RecordingServerPermission permissionLeft, RecordingServerPermission permissionRight)
        {
            var permissionSet = new RecordingServerPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }
        #endregion

        #region conversion operators
        /// <summary>
        /// Lets a single permission stand wherever a RecordingServerPermissionSet is expected; the
        /// result has just that one bit set.
        /// </summary>
        public static implicit operator RecordingServerPermissionSet(RecordingServerPermission permission)
        {
            return new RecordingServerPermissionSet(permission);
        }
        #endregion
        #region Equals, GetHashCode and Equality/Inequality operators
        /// <summary>
        /// object.Equals handles the null cases first (two nulls are equal, one null is not) and
        /// otherwise calls the Equals(object) override below, which ends in the Value comparison.
        /// </summary>
        public static bool operator == (RecordingServerPermission permissionLeft, RecordingServerPermission permissionRight)
        {
            return Equals(permissionLeft, permissionRight);
        }

        public static bool operator != (RecordingServerPermission permissionLeft, RecordingServerPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        public bool Equals(RecordingServerPermission other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return (Value == other.Value);
        }

        /// <summary>
        /// Anything that is not a RecordingServerPermission, including null, is unequal; the rest
        /// goes to the typed Equals.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            RecordingServerPermission recordingServerPermission = obj as RecordingServerPermission;
            if (ReferenceEquals(recordingServerPermission, null))
                return false;
            return Equals(recordingServerPermission);
        }

        /// <summary>
        /// Hashes by Value so that two separately built permissions that compare equal, such as two
        /// reads of Read, also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
        #endregion
    }
}
