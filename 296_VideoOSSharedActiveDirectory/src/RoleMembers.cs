using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// A class which manages the Collection interface for the roles of which a principal is a member
	/// </summary>
	public class RoleMembers : ICollection
	{
		private Principal _principal;
		private SecurityManager _manager;
		private DataSet.SecurityDataset.SecurityRolesPrincipalsDataTable _table;
		private bool _IsUser;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="manager">SecurityManager instance</param>
		/// <param name="principal">The principal whose role membership should be managed</param>
		public RoleMembers(SecurityManager manager, Principal principal)
		{
			_manager = manager;
			_table = manager.Dataset.SecurityRolesPrincipals;
			_principal = principal;
			if (_principal is User)
				_IsUser = true;
		}

		/// <summary>
		/// Copy the elements of the <see cref="RoleMembers"/> to an array, 
		/// starting at a particular index.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from <see cref="RoleMembers"/>. </param>
		/// <param name="arrayIndex">The index in array at which copying begins.</param>
		public void CopyTo(Array array,int arrayIndex)
		{
			BuildDictionary().Values.CopyTo(array,arrayIndex);
		}

		/// <summary>
		/// Gets a value indicating if this class is thread safe.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return BuildDictionary().IsSynchronized;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to <see cref="RoleMembers"/>
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return BuildDictionary().SyncRoot;
			}
		}

		/// <summary>
		/// Returns an enumeration of the members so that they may be iterated over
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Enumerates the Hashtable's Values so the items are Role objects, as MembersBase
			// does.
			return BuildDictionary().Values.GetEnumerator();
		}

		/// <summary>
		/// This method builds a list of all the roles of which this principal is a member.
		/// This includes all direct roles as well as roles from groups of which it is a member.
		/// </summary>
		/// <returns></returns>
		Hashtable BuildDictionary()
		{
			Hashtable results = new Hashtable();

			//First process the direct roles table
			DataView view = new DataView(_manager.Dataset.SecurityRolesPrincipals);
			// Each call builds a fresh Hashtable, so every member of this class works on a
			// snapshot, and later table changes are not seen by an enumerator already handed out.
			view.RowFilter="SIDPrincipal='" + _principal.SID + "'";
			foreach (DataRowView rowView in view)
			{
				Guid IDRole = new Guid(((DataSet.SecurityDataset.SecurityRolesPrincipalsRow)rowView.Row).IDRole);
				Role role = _manager.Roles[IDRole];
				// Rows whose role is missing from the manager's Roles are skipped. Add is used
				// here because the table is looked up by SID and IDRole together, so one role
				// should appear once per principal.
				if(role != null)
					results.Add(IDRole,role);
			}

			//If this principal is a user, add the roles of each group of which it is a member as well.
			if(_IsUser)
			{
				foreach(Group group in ((User)_principal).GroupMemberships.Values)
				{
					foreach(Role role in group.RoleMemberships.Values)
						results[role.IDRole] = role;
				}
			}
			return results;
		}

		/// <summary>
		/// Return the keys used to access contained roles by IDRole(Guid).
		/// </summary>
		public ICollection Keys
		{
			get
			{
				return BuildDictionary().Keys;
			}
		}

		/// <summary>
		/// Gets the count of the roles of which this principal is a member.
		/// </summary>
		public int Count
		{
			get
			{
				// Only users pick up roles through groups. For other principals the raw row count
				// is used, and it also counts rows whose role is absent from the manager's Roles.
				if(_IsUser)
					return BuildDictionary().Count;
				else
				{
					DataView view = new DataView(_table);
					view.RowFilter="SIDPrincipal='" + _principal.SID + "'";
					return view.Count;
				}
			}
		}

	
		/// <summary>
		/// Get the Role objects which are members of this principal.
		/// </summary>
		public ICollection Values
		{
			get
			{
				return BuildDictionary().Values;
			}
		}

		/// <summary>
		/// Make a principal the member of an additional role.
		/// </summary>
		/// <param name="role">The role to add.</param>
		public void Add(Role role)
		{
			DataSet.SecurityDataset.SecurityRolesPrincipalsRow row = _table.FindBySIDPrincipalIDRole(_principal.SID,role.IDRole.ToString());
			// Adding an existing direct membership is a no-op. A direct row is still added when a
			// group already grants the role.
			if(row == null)
				_table.AddSecurityRolesPrincipalsRow(_principal.SID,role.IDRole.ToString());
		}

		/// <summary>
		/// Determines if a principal is a member of a given role.
		/// </summary>
		/// <param name="role">The role to check on.</param>
		/// <returns>True if the principal is a member of the role, false otherwise (or the roleis null).</returns>
		public bool Contains(Role role)
		{
			if(role == null)
				return false;
			if(_IsUser)
			{
				// The direct row is checked first so the full rebuild including groups runs only
				// when needed.
				if(_table.FindBySIDPrincipalIDRole(_principal.SID,role.IDRole.ToString()) != null)
					return true;
				return BuildDictionary().ContainsKey(role.IDRole);
			}
			return(null != _table.FindBySIDPrincipalIDRole(_principal.SID,role.IDRole.ToString()));
		}

		/// <summary>
		/// Remove the principal from a role.
		/// </summary>
		/// <param name="role">The role to remove the principal from.</param>
		public void Remove(Role role)
		{
			// Requires a non-null role; a null role throws NullReferenceException here.
			Remove(role.IDRole);
		}

		private void Remove(Guid IDRole)
		{
			//First try a direct membership 
			DataSet.SecurityDataset.SecurityRolesPrincipalsRow row = _table.FindBySIDPrincipalIDRole(_principal.SID,IDRole.ToString());
			//If there is no direct membership,establish that the user is a member of at least one group that has the role's membership
			if(row == null )
			{
				Hashtable results = BuildDictionary();
				// A role held only through a group cannot be removed from the user, so this
				// throws. A role the principal does not hold at all is silently ignored.
				if(results.ContainsKey(IDRole))
					throw new Exception("Unable to remove role as a group of which this user is a member is also a member of this role.");
			}
			else
				row.Delete();
		}

		/// <summary>
		/// Clear all explicit role memberships for this principal. Note that after the clear, some roles
		/// may still be members of the principal through group membership
		/// </summary>
		public void Clear()
		{
			DataView view = new DataView(_table);
			view.RowFilter="SIDPrincipal='" + _principal.SID + "'";
			// The IDs are collected first because deleting rows removes them from the view while
			// it is being iterated. Every ID here has a direct row, so Remove never throws from
			// Clear.
			ArrayList ids = new ArrayList();
			//This slightly nasty bit of code builds a list of the IDs of all roles that a principal is a member of.
			//Then the role membership is removed via each of them- via the IDs.
			foreach (DataRowView rowView in view)
			{
				Guid IDRole = new Guid(((DataSet.SecurityDataset.SecurityRolesPrincipalsRow)rowView.Row).IDRole);
				ids.Add(IDRole);
			}
			foreach(Guid IDRole in ids)
			{
				Remove(IDRole);
			}
		}
	}




	/// <summary>
	/// This class provides a standard sort ordering for collection items.
	/// Items are compared by their DisplaySortKey using <see cref="StringLogicalComparer"/>.
	/// The collection to be sorted must inherit from ICollectionSort
	/// </summary>
	public class CollectionSortComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y) 
		{
			// Throws InvalidCastException if either item does not implement ICollectionSort.
			return StringLogicalComparer.Compare(((ICollectionSort)x).DisplaySortKey,((ICollectionSort)y).DisplaySortKey);
		}
	}

	/// <summary>
	/// This comparer class will sort such that strings which start with numbers will do
	/// so in the proper order by reading the numeric string as an integer
	/// and comparing such integers.
	/// </summary>
	public class NumericStringSortComparer : IComparer
	{
		int IComparer.Compare(Object x, Object y) 
		{
			// Non-string items become null and sort before all strings.
			return StringLogicalComparer.Compare(x as string, y as string);
		}
	}

	/// <summary>
	/// Provides a case insensitive comparison. Numbers will sort
	/// by their value rather than their string value,also,leading
	/// zeros are ignored.
	/// </summary>
	public class StringLogicalComparer
	{
		/// <summary>
		/// Compare perform a case insensitive string comparison which will
		/// order alphanumberics by value. To sort "file4,file12",you get 
		/// file4 followed by file12 rather than the oppostie. Leading zeros are ignored.
		/// </summary>
		/// <param name="s1">First string</param>
		/// <param name="s2">Second string</param>
		/// <returns>-1,0,1, as for string's CompareTo method</returns>
		public static int Compare(string s1,string s2)
		{
			// Null sorts before any string, and empty sorts before any non-empty string.
			if(s1 == null && s2 == null)
				return 0;
			if(s1 == null)
				return -1;
			if(s2 == null)
				return 1;
			if(s1.Equals(string.Empty) && s2.Equals(string.Empty))
				return 0;
			if(s1.Equals(string.Empty))
				return -1;
			if(s2.Equals(string.Empty))
				return 1;
			// A string starting with a letter or digit sorts after one starting with anything
			// else, so "_b" comes before "a".
			bool test1 = char.IsLetterOrDigit(s1,0);
			bool test2 = char.IsLetterOrDigit(s2,0);
			if(test1 && !test2)
				return 1;
			if(!test1 && test2)
				return -1;
			int i1 = 0;
			int i2 = 0;
			// Only the sign of the result is meaningful, since t comes from char.CompareTo.
			// Strings differing only in letter case compare as 0.
			int t=0;
			do
			{
				bool n1 = char.IsDigit(s1,i1);
				bool n2 = char.IsDigit(s2,i2);
				//If both are not numbers, sort them by value
				if(!n1 && !n2)
				{
					bool l1 = char.IsLetter(s1,i1);
					bool l2 = char.IsLetter(s2,i2);
					if((l1 && l2) || (!l1 && !l2))
					{
						if(l1 && l2)
						{
							//Alphabetic must compare in a case insensitive fashion
							char c1 = char.ToLower(s1[i1]);
							t = c1.CompareTo(char.ToLower(s2[i2]));
						}
						else
						{
							t = s1[i1].CompareTo(s2[i2]);
						}
					
						if(t != 0)
							return t;
					}
					else if(!l1 && l2)
						return -1;
					else if(l1 && !l2)
						return 1;
				}
				//Both are numbers,first compare the numeric values
				else if(n1 && n2)
				{
					// CompareNum leaves i1 and i2 on the last digit of each number so the
					// increments below step past it. For "file4" and "file12", 4 has one
					// significant digit and 12 has two, so "file4" sorts first.
					t = CompareNum(s1,ref i1,s2,ref i2);
					if(t != 0)
						return t;
				}
				//First value is lower order
				else if(n1)
				{
					// At a position where only one string has a digit, that string sorts first.
					return -1;
				}
				//Second value is the lower order
				else if(n2)
				{
					return 1;
				}
				//Continue iterating through both strings based upon the number of characters used up previously which were equal
				i1++;
				i2++;
				//If the first string has ended, but that second is not done, then it is greater than the first
				if(i1 >= s1.Length && i2 >= s2.Length)
				{
					return 0;
				}
				else if(i1 >= s1.Length)
				{
					return -1;
				}
			}
			while(i2 < s2.Length);
			//If the second string has ended, and the first has not, it will come after the second one
			return 1;
		}
		private static int CompareNum(string s1,ref int i1,string s2,ref int i2)
		{
			int nzStart1 = i1;
			int nzStart2 = i2;
			int end1 = i1;
			int end2 = i2;
			ScanNumEnd(s1,i1,ref end1,ref nzStart1);
			ScanNumEnd(s2,i2,ref end2,ref nzStart2);
			int start1 = i1;
			i1 = end1 - 1;
			int start2 = i2;
			i2 = end2 - 1;
			// Lengths exclude leading zeros, so "0042" and "42" both give 2. An all-zero run gives
			// 0.
			int nzLength1 = end1 - nzStart1;
			int nzLength2 = end2 - nzStart2;
			// shorter string is lower value
			if (nzLength1 < nzLength2)
			{
				return -1;
			}
			else if (nzLength1 > nzLength2)
			{
				return 1;
			}
			// same length, compare char by char
			for (int j = nzStart1,k=nzStart2; j <= i1; j++,k++)
			{
				int result = s1[j].CompareTo(s2[k]);
				if (result != 0)
				{
					return result;
				}
			}
			//The numbers are the same up to their common length, but the number of leading zeros differs
			//Higher number of leading zeros sorts first
			int n1 = end1 - start1;
			int n2 = end2 - start2;
			if(n1 == n2)
				return 0;
			else if(n1 > n2)
				return -1;
			return 1;
		}
		private static void ScanNumEnd(string s,int start,ref int end,ref int nzStart)
		{
			nzStart = start;
			end = start;
			bool countingLeadingZeros = true;
			// The caller ensures start is a digit inside the string. The length check below stops
			// the scan before IsDigit is called past the end.
			while (char.IsDigit(s, end))
			{
				if (countingLeadingZeros)
				{
					// counting zeros, could have either.
					if (s[end].Equals('0'))
					{
						nzStart += 1;
					}
					else
					{
						countingLeadingZeros = false;
					}
				}
				end += 1;
				if (end >= s.Length)
				{
					return ;
				}
			}
		}
	}
	/// <summary>
	/// A base class from which generic member collections should inherit.
	/// </summary>
	public class MembersBase : ICollection
	{
		/// <summary>
		/// Copy the contents of the collection to a target array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="arrayIndex">The index:if &gt;0 we start copying in the target at this offset.</param>
		public virtual void CopyTo(Array array,int arrayIndex)
		{
			BuildDictionary().Values.CopyTo(array,arrayIndex);
		}

		/// <summary>
		/// Indicates if the collection has been synchronized and is thread safe.
		/// </summary>
		public virtual bool IsSynchronized
		{
			get
			{
				return BuildDictionary().IsSynchronized;
			}
		}

		/// <summary>
		/// Returns an object which can be used to synchronize access to the collection.
		/// </summary>
		public virtual object SyncRoot
		{
			get
			{
				return BuildDictionary().SyncRoot;
			}
		}

		/// <summary>
		/// Get an enumeration for the values in the collection.
		/// </summary>
		/// <returns>Enumeration.</returns>
		public virtual IEnumerator GetEnumerator()
		{
			return BuildDictionary().Values.GetEnumerator();
		}

		/// <summary>
		/// Build a shallow copy of the contents of the collection- used for enumeration.
		/// </summary>
		/// <returns></returns>
		protected virtual Hashtable BuildDictionary()
		{
			// Returns an empty table; derived collections override this, and every member below
			// reads through it.
			return new Hashtable();
		}

		/// <summary>
		/// Sorts the given values in a base class-provided standard ordering.
		/// See <see cref="CollectionSortComparer"/> for a description of the ordering rules.
		/// </summary>
		/// <param name="Values">A collection of values to sort which must derive from <see cref="ICollectionSort"/>.</param>
		/// <returns>An ArrayList of the sorted items.</returns>
		public ArrayList Sort(ICollection Values)
		{
			ArrayList results = new ArrayList(Values);
			// The sorted list is a copy, so the passed collection keeps its order. ArrayList.Sort
			// is not stable, so items with equal keys may come out in any order.
			results.Sort(new CollectionSortComparer());
			return results;
		}

		/// <summary>
		/// Returns the keys to use for accessing items in a collection.
		/// This is usually an indexer property.
		/// </summary>
		public virtual ICollection Keys
		{
			get
			{
				return BuildDictionary().Keys;
			}
		}

		/// <summary>
		/// Returns the count of the number of items in the collection.
		/// </summary>
		public virtual int Count
		{
			get
			{
				return BuildDictionary().Count;
			}
		}

		/// <summary>
		/// Returns the Values to the the objects in the collection.
		/// </summary>
		public virtual ICollection Values
		{
			get
			{
				return BuildDictionary().Values;
			}
		}
	}
}
