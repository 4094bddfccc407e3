using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Security.Principal;
using System.Globalization;

namespace VideoOS.EventServer.Authentication.Data
{
	/// <summary>
	/// Names are stored lower case and SIDs, MemberOf and Members upper case (invariant culture),
	/// so comparisons need no case folding.
	/// </summary>
	public class UserId
	{
		private string _name  ;
		private string _sid ;
		private string[] _memberOf ;
		private string[] _members ;

		/// <summary>
		/// Name of user
		/// </summary>
		public virtual string Name
        {
			get { return _name; }
			// A null value throws here; the default constructor sets the field directly to avoid
			// this.
			set { _name = value.ToLower(CultureInfo.InvariantCulture); }
		}


		/// <summary>
		/// Sid of user
		/// </summary>
		public virtual string Sid
        {
			get { return _sid; }
			set { _sid = (value == null) ? null : value.ToUpper(CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// All sids (Sid and MemberOf) of user
		/// </summary>
		public virtual string[] AllSids
		{
			get
			{
				List<String> all = new List<string>();
				if (!string.IsNullOrEmpty(Sid))
					all.Add(Sid);

				if(MemberOf != null)
				{
					Guid g;
					foreach (string s in MemberOf)
					{
						// Entries that parse as a Guid are left out, so only SID-style group
						// entries are returned next to the user's own SID.
						if (!Guid.TryParse(s, out g))
							all.Add(s.ToUpper(CultureInfo.InvariantCulture));
					}
				}

				return all.ToArray();
			}
		}


		/// <summary>
		/// Location of user
		/// </summary>
		public virtual string Location
        {
			get; set;
        }


		/// <summary>
		/// If user is deleted
		/// </summary>
		public virtual bool Deleted
        {
			get; set;
        }


		/// <summary>
		/// Description of user
		/// </summary>
		public virtual string Description
        {
			get; set;
        }


		/// <summary>
		/// Display name of user
		/// </summary>
		public virtual string DisplayName
        {
			get; set;
        }


		/// <summary>
		/// Distinguished name of user
		/// </summary>
		public virtual string DistinguishedName
        {
			get; set;
        }
		

		/// <summary>
		/// Groups user is a memeber of
		/// </summary>
		public virtual string[] MemberOf
        {
			get { return _memberOf; }
			set 
			{
				// The caller's array is modified in place, not copied, so the caller sees the
				// upper-cased entries too; a null entry throws.
				if (value != null)
				{
					for (int i = 0; i < value.Length; i++)
						value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
				}
				_memberOf = value;
			}
		}
		

		/// <summary>
		/// Members of the user (of type group)
		/// </summary>
		public virtual string[] Members
        {
			get {return _members;}
			set
			{
				if (value != null)
				{
					for (int i = 0; i < value.Length; i++)
						value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
				}
				_members = value;
			}
		}


		/// <summary>
		/// Type of user
		/// </summary>
		public virtual UserIdType Type
        {
			get; set;
        }


		/// <summary>
		/// Account name of user
		/// </summary>
		public virtual String AccountName
        {
			get
			{
				String n = Name;

				// Either backslash or slash separates domain and account, e.g. "dom\\bob" gives
				// account "bob" and domain "dom".
				int i = n.IndexOfAny(new char[] { '\\', '/' });
				if (i < 0)
					return Name;
				return Name.Substring(i + 1);
			}
		}


		/// <summary>
		/// Domain of user
		/// </summary>
		public virtual String Domain
        {
			get
			{
				String n = Name;
				int i = n.IndexOfAny(new char[] { '\\', '/' });
				if (i < 0)
					return "";
				return Name.Substring(0, i).Trim();
			}
		}

		/// <summary>
		/// The globaly unique identifier
		/// </summary>
		public virtual Guid Guid
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserId"/> class.
		/// </summary>
		public UserId()
		{
			// Fields are set directly because the Name setter would lower-case, and so needs a
			// non-null value.
			_name = "";
			_sid = "";
			Location = "";
			Deleted = false;
			Description = "";
			DisplayName = "";
			DistinguishedName = "";
			MemberOf = null;
			Members = null;
			Type = UserIdType.UnknownIdentityType;
			Guid = Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserId"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="sid">The sid.</param>
		/// <param name="location">The location.</param>
		/// <param name="deleted">if set to <c>true</c> [deleted].</param>
		/// <param name="description">The description.</param>
		/// <param name="displayName">Display name of user</param>
		/// <param name="distinguishedName">Distinguished name of user</param>
		/// <param name="memberOf">Groups user is a memeber of</param>
		/// <param name="members">Members of the user (of type group)</param>
		/// <param name="userIdType">Type of user</param>
		/// <param name="guid">The globaly unique identifier</param>
		public UserId(string name, string sid, string location, bool deleted, string description, string displayName, string distinguishedName, string[] memberOf, string[] members, UserIdType userIdType, Guid guid)
		{
			// Passing a null name throws here through the lower-casing setter; a null sid is kept
			// as null.
			Name = name;
			Sid = sid;
			Location = location;
			Deleted = deleted;
			Description = description;
			DisplayName = displayName;
			DistinguishedName = distinguishedName;
			MemberOf = memberOf;
			Members = members;
			Type = userIdType;
			Guid = guid;
		}

		/// <summary>
		/// Gets the current windows identity user id.
		/// </summary>
		/// <returns></returns>
		public static UserId GetCurrentWindowsIdentityUserId()
		{
			// Only valid inside a WCF call with a Windows-authenticated caller; otherwise Current
			// or WindowsIdentity is null and this throws.
			WindowsIdentity wi = ServiceSecurityContext.Current.WindowsIdentity;
			UserId userID = new UserId();
			userID.Name = wi.Name;
			userID.Sid = wi.User.ToString() ;
			return userID;
		}
	}
}
