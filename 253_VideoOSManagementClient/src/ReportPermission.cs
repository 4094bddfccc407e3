using System;
using System.Diagnostics;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines the action the current user can perform with the <see cref="ReportGroup"/>.
    /// </summary>
    public sealed class ReportPermission : IEquatable<ReportPermission>
    {
        /// <summary>
        /// The enum value doubles as the bit index in ReportPermissionSet, so its numbers must stay
        /// within 0 to 3.
        /// </summary>
        internal ReportPermissionSetValue Value { get; private set; }

        /// <summary>
        /// Specifies that the user has permission to see the <see cref="ReportGroup"/> object in the Identity Managements' elements tree structure.
        /// </summary>
        public static ReportPermission Read
        {
            // Each access builds a new instance, so comparisons must go through Equals or ==,
            // never through references.
            [DebuggerStepThrough]
            get { return new ReportPermission(ReportPermissionSetValue.Read); }
        }

        /// <summary>
        /// Specifies that the user has permission to modify a <see cref="AutomailReport"/> object or it's property.
        /// </summary>
        public static ReportPermission Write
        {
            [DebuggerStepThrough]
            get { return new ReportPermission(ReportPermissionSetValue.Write); }
        }
        
        /// <summary>
        /// Specifies that the user has permission to delete a <see cref="ReportGroup"/> object. Deleting <see cref="AutomailReport"/> 
        /// objects is not relevant as the user's access rights to this object is given by the <see cref="ReportGroup"/> object to which
        /// the <see cref="AutomailReport"/> object belongs.
        /// </summary>
        public static ReportPermission Delete
        {
             [DebuggerStepThrough]
             get { return new ReportPermission(ReportPermissionSetValue.Delete); }
        }

        /// <summary>
        /// Specifies that the user has permission to run an <see cref="AutomailReport"/>.
        /// </summary>
        public static ReportPermission Execute
        {
             [DebuggerStepThrough]
            get { return new ReportPermission(ReportPermissionSetValue.Execute); }
        }
        
        /// <summary>
        /// Internal, so callers outside the assembly can only get values through the four static
        /// properties.
        /// </summary>
        internal ReportPermission(ReportPermissionSetValue permissionValue)
        {
            this.Value = permissionValue;
        }

        /// <summary>
        /// Union operator. Adds a <see cref="ReportPermission"/> objects to the left hand side <see cref="ReportPermissionSet"/> goup.
        /// </summary>
        /// <param name="permissionLeft">The left hand side  <see cref="ReportPermission"/> object.</param>
        /// <param name="permissionRight">The right hand side <see cref="ReportPermission"/> object.</param>
        /// <returns>Equivalent of calling the <see cref="ReportPermissionSet.Add"/>.</returns>
        public static ReportPermissionSet operator +(ReportPermission permissionLeft, ReportPermission permissionRight)
        {
            ReportPermissionSet result = new ReportPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Union operator. Creates a <see cref="ReportPermissionSet"/> group out of the two specified <see cref="ReportPermission"/> objects.
        /// If the <see cref="ReportPermission"/> objects are the same, only one is added.
        /// </summary>
        /// <param name="permissionLeft">The left hand side of the object.</param>
        /// <param name="permissionRight">The right hand side of the object.</param>
        /// <returns>A new <see cref="ReportPermissionSet"/> object.</returns>
        public static ReportPermissionSet operator |(ReportPermission permissionLeft, ReportPermission permissionRight)
        {
            ReportPermissionSet result = new ReportPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Compares the two <see cref="ReportPermission"/> objects.
        /// </summary>
        /// <param name="permissionLeft">Left hand side object.</param>
        /// <param name="permissionRight">Right hand side object.</param>
        /// <returns>True if the passed in objects are equal.</returns>
        public static bool operator ==(ReportPermission permissionLeft, ReportPermission permissionRight)
        {
            // Object.Equals handles null on either side, so two nulls compare equal and one null
            // compares unequal.
            return Object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Compares the two <see cref="ReportPermission"/> objects.
        /// </summary>
        /// <param name="permissionLeft">Left hand side object.</param>
        /// <param name="permissionRight">Right hand side object.</param>
        /// <returns>True if the passed in objects are not equal.</returns>
        public static bool operator !=(ReportPermission permissionLeft, ReportPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Permission object to group object convertion operator.
        /// </summary>
        /// <param name="permission">The object to convert.</param>
        /// <returns>A <see cref="ReportPermissionSet"/> object.</returns>
        public static implicit operator ReportPermissionSet(ReportPermission permission)
        {
            return new ReportPermissionSet(permission);
        }

        /// <summary>
        /// Compares this object with the specified one of the same type.
        /// </summary>
        /// <param name="other">The object to compare this object to.</param>
        /// <returns>True if the objects are equal; otherwise false.</returns>
        public bool Equals(ReportPermission other)
        {
            // The cast to object avoids calling the overloaded == and recursing back into Equals.
            if ((object) other == null) 
                return false;

            // Optimization for a common success case
            if (ReferenceEquals(this, other))
                return true;

            return Value == other.Value;
        }
        
        /// <summary>
        /// Compares the instance to the specified object.
        /// </summary>
        /// <param name="obj">Other object of any type (as it is the same type the comparison will
        /// always return false for other types than <see cref="ReportPermission"/>).</param>
        /// <returns>True if the objects are equal; otherwise false.</returns>
        public sealed override bool Equals(object obj)
        {
            ReportPermission temp = obj as ReportPermission;
            if (ReferenceEquals(temp, null))
                return false;

            return Equals(temp);
        }

        /// <summary>
        /// Gets a hash code for the current action.
        /// </summary>
        /// <returns>A hash code as an integer.</returns>
        public override int GetHashCode()
        {
            // Hashes on the enum value only, which agrees with Equals comparing only Value.
            return Value.GetHashCode();
        }
    }
}
