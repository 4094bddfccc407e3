/*
 * Presents a user configuration item as read-only string properties, each read from Wrapper under
 * a property name matching the member's name. There are no setters, so nothing here sets
 * Wrapper.IsDirty. IdentityTypeValues returns the dictionary from Wrapper.GetEnumValues for
 * IdentityType, next to the raw IdentityType string.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class User : IConfigurationItem
    {
        /// <exclude/>
        public User(ServerId serverId, ConfigurationItem user) : base(serverId, user)
        {
        }
        /// <exclude/>
        public User(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public User(FQID fqid) : base( fqid )
        {
        }
		/// <summary>
		/// Returned exactly as stored; no format conversion or validation is done.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string Sid
		{
		    get
		    {
				return Wrapper.GetPropertyValue("Sid");
			}
		}

		/// <exclude/>
        public Dictionary<string, string> IdentityTypeValues
        {
            get
            {
                // Queried from Wrapper on each access rather than cached.
                return Wrapper.GetEnumValues("IdentityType");
            }
        }
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string IdentityType
		{
		    get
		    {
				return Wrapper.GetPropertyValue("IdentityType");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string AccountName
		{
		    get
		    {
				return Wrapper.GetPropertyValue("AccountName");
			}
		}

		/// <summary>
		/// Overrides the inherited DisplayName, so the value comes from the item's own
		/// "DisplayName" property in Wrapper.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public override string DisplayName
		{
		    get
		    {
				return Wrapper.GetPropertyValue("DisplayName");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string Domain
		{
		    get
		    {
				return Wrapper.GetPropertyValue("Domain");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string MemberOf
		{
		    get
		    {
				// MemberOf, MemberOfRoles and Members each come back as one string; any list they
				// hold is not split here.
				return Wrapper.GetPropertyValue("MemberOf");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string MemberOfRoles
		{
		    get
		    {
				return Wrapper.GetPropertyValue("MemberOfRoles");
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string Members
		{
		    get
		    {
				return Wrapper.GetPropertyValue("Members");
			}
		}
    }
}
