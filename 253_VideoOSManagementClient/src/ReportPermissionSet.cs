using System;
using System.Linq;

using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A group of <see cref="ReportPermission"/> objects.
    /// </summary>
    /// <remarks>
    /// <see cref="ReportPermissionSet"/> is a set of the following <see cref="ReportPermission"/> objects:
    /// <list type="bullet">
    /// <item>
    /// <see cref="ReportPermission.Read"/>
    /// <see cref="ReportPermission.Write"/>
    /// <see cref="ReportPermission.Delete"/>
    /// <see cref="ReportPermission.Execute"/>
    /// </item>
    /// </list>
    /// Note that <see cref="ReportPermissionSet"/> represents a set of privileges, unlike <see cref="ReportPermission"/> that represents one privilege. 
    /// The granularity of the privilege is dependent on the level of configuration element being secured by the <see cref="ReportPermissionSet"/>. 
    /// Each configuration element level corresponds to a <see cref="ReportPermissionSet"/> object that is capable of representing its privileges without losing neither 
    /// the security granularity nor fidelity. <remarks>Enabling these set operations allow the end-developer to create custom applications for creating role policies. This hides all the low-level SOAP communications 
    /// that is otherwise required by the programmers to manipulate the ACX (Access Control Exceptions) with the Role Policy Manager object on the server. Privileges are set per configuration object and used in a combination with 
    /// Server Groups as to create class entities of objects.<br />The developer must make use of the non-abstract action classes to create groups or single instances of privileges on a given secured configuration level. No 
    /// constructors are exposed on configuration object privilege classes, rather the developer must use the known class constants to pass on to method calls 
    /// to specify what action the method call will cause against the secured object.<example><para><code lang="C#" title="Setting one privilege.">
    /// ReportPermission permission = ReportPermission.Read;
    /// </code></para></example><example><para><code lang="C#" title="Setting two privileges.">
    /// ReportPermission permission = ReportPermission.Read + ReportPermission.Write;
    /// </code></para></example><example><para><code lang="C#" title="Setting privileges using the collection class.">
    /// ReportPermissionSet permission = new ReportPermissionSet();
    /// permission.Add(ReportPermission.Read);
    /// permission.Add(ReportPermission.Write);
    /// </code></para></example></remarks>
    public sealed class ReportPermissionSet : PermissionSetBase
    {
        /// <summary>
        /// One bit per permission: Read 0, Write 1, Delete 2, Execute 3.
        /// </summary>
        private const int numberOfElements = 4;

        /// <summary>
        /// Indicates whether or not the user has read privilege.
        /// </summary>
        public bool Read { get { return PermissionStorage[0]; } }

        /// <summary>
        /// Indicates whether or not the user has write privilege.
        /// </summary>
        public bool Write { get { return PermissionStorage[1]; } }

        /// <summary>
        /// Indicates whether or not the user has delete privilege.
        /// </summary>
        public bool Delete { get { return PermissionStorage[2]; } }

        /// <summary>
        /// Indicates whether or not the user has execute privilege.
        /// </summary>
        public bool Execute { get { return PermissionStorage[3]; } }

        /// <summary>
        /// Sets the size of the bit vector.
        /// </summary>
        protected override Int32 NumberOfElements { get { return numberOfElements; } }

        /// <summary>
        /// Initializes a new instance of a <see cref="ReportPermissionSet"/> class.
        /// </summary>
        public ReportPermissionSet()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of a <see cref="ReportPermissionSet"/> class.
        /// </summary>
        /// <param name="permission">an object of type <see cref="ReportPermission"/>.</param>
        public ReportPermissionSet(ReportPermission permission)
        {
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="ReportPermissionSet"/> class.
        /// </summary>
        /// <param name="permissionSet">other permission set.</param>
        public ReportPermissionSet(ReportPermissionSet permissionSet) : base(permissionSet)
        { 
        }
        
        /// <summary>
        /// Adds a permission to this group.
        /// </summary>
        /// <param name="permission">An object of 'VideoOS.ServerAPI.Server.ConfigurationAPI.ReportPermission'.</param>
        /// <returns>A new <see cref="ReportPermissionSet"/> that includes the passed in permission.</returns>
        public ReportPermissionSet Add(ReportPermission permission)
        {
            // This changes the set in place and returns the same instance, unlike + which returns
            // a copy.
            SetBit(permission);
            return this;
        }

        internal void SetBit(ReportPermission permission)
        {
            // The enum value indexes the bit vector directly; a value of 4 or more would fall
            // outside the 4 bits.
            PermissionStorage[(Int32)permission.Value] = true;
        }

        internal void ResetBit(ReportPermission permission)
        {
            PermissionStorage[(Int32)permission.Value] = false;
        }

        /// <summary>
        /// A fresh object is built on each access, so callers may change it freely.
        /// </summary>
        internal static ReportPermissionSet All
        {
            get
            {
                ReportPermissionSet result = new ReportPermissionSet();
                result.PermissionStorage.SetAll(true);
                return result;
            }
        }

        /// <summary>
        /// Union operator. Adds a <see cref="ReportPermission"/> object to the left hand side <see cref="ReportPermissionSet"/> object.
        /// </summary>
        /// <param name="permissionSetLeft">The left hand side <see cref="ReportPermissionSet"/> object containing zero, one or multiple <see cref="ReportPermission"/> objects.</param>
        /// <param name="permissionRight">The right hand side  <see cref="ReportPermission"/> object to add to the left hand side container.</param>
        /// <returns>The new <see cref="ReportPermissionSet"/> objects consisting of the original set with the added <see cref="ReportPermission"/> object.</returns>
        public static ReportPermissionSet operator +(ReportPermissionSet permissionSetLeft, ReportPermission permissionRight)
        {
            // The left set is copied first so that the operand stays unchanged.
            ReportPermissionSet result = new ReportPermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }
        
        /// <summary>
        /// Returns a new group object without the specified action from the left hand side group.
        /// </summary>
        /// <param name="permissionSetLeft">The left group.</param>
        /// <param name="permissionRight">The right object (an action), which must be removed from the group on the left.</param>
        /// <returns>A new group without the specified action.</returns>
        public static ReportPermissionSet operator -(ReportPermissionSet permissionSetLeft, ReportPermission permissionRight)
        {
            // Removing a permission the set lacks leaves the copy unchanged, with no error.
            ReportPermissionSet result = new ReportPermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Compares the two <see cref="ReportPermissionSet"/> objects.
        /// </summary>
        /// <param name="permissionSetLeft">Left hand side object.</param>
        /// <param name="permissionSetRight">Right hand side object.</param>
        /// <returns>True if the passed in objects are equal.</returns>
        public static bool operator ==(ReportPermissionSet permissionSetLeft, ReportPermissionSet permissionSetRight)
        {
            return Object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compares the two <see cref="ReportPermissionSet"/> objects.
        /// </summary>
        /// <param name="permissionSetLeft">Left hand side object.</param>
        /// <param name="permissionSetRight">Right hand side object.</param>
        /// <returns>True if the passed in objects are NOT equal.</returns>
        public static bool operator !=(ReportPermissionSet permissionSetLeft, ReportPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Compares this object with the specified one of the same type.
        /// </summary>
        /// <param name="other">The object to compare this object to.</param>
        /// <returns>True if the objects are equal; otherwise false.</returns>
        public bool Equals(ReportPermissionSet other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Compares the instance to the specified object.
        /// </summary>
        /// <param name="obj">Other object of any type (as it is the same type the comparison will
        /// always return false for other types than <see cref="ReportPermissionSet"/>).</param>
        /// <returns>True if the objects are equal; otherwise false.</returns>
        public sealed override bool Equals(object obj)
        {
            ReportPermissionSet temp = obj as ReportPermissionSet;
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
            return base.GetHashCode();
        }

        /// <summary>
        /// These strings are the server action ids and must mirror the ones in CreateFromActionId.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)ReportPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int)ReportPermissionSetValue.Write:
                    return "GENERIC_WRITE";
                case (int)ReportPermissionSetValue.Delete:
                    return "DELETE";
                case (int)ReportPermissionSetValue.Execute:
                    return "EXECUTE";
                default:
                    throw new InternalVmoException(String.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// The match is exact and case sensitive; any unknown id throws instead of being skipped.
        /// </summary>
        internal static ReportPermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
                throw new ArgumentNullException("actionId");

            switch(actionId)
            {
                case "GENERIC_READ":
                    return new ReportPermission(ReportPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new ReportPermission(ReportPermissionSetValue.Write);
                case "DELETE":
                    return new ReportPermission(ReportPermissionSetValue.Delete);
                case "EXECUTE":
                    return new ReportPermission(ReportPermissionSetValue.Execute);
            }

            throw new InternalVmoException(String.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        /// <summary>
        /// A duplicate id sets the same bit again, so duplicates are harmless; an empty array gives
        /// an empty set.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var result = new ReportPermissionSet();
            foreach (var actionId in actionIdArray) 
            {
                var permission = CreateFromActionId(actionId);
                result = result + permission;
            }

            return result;
        }
    }
}
