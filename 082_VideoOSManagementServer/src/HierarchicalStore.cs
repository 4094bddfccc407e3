namespace VideoOS.Management.Server {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    internal sealed class HierarchicalStore<T> : ITokenStore<T>
	{
		#region Private fields

		private char _tokenSeparator;
		private StringComparison _tokenComparison;
		private HierarchicalTreeNode<T> _rootNode;
		private Dictionary<string, HierarchicalTreeNode<T>> _treeNodesByToken { get; }

		/// <summary>
		/// Indexer property.  Same as TryGetValue(). Key Not Found Exception will be thrown if the 
		/// key does not exist.			
		/// </summary>
		public T this[string token]
        {
			get 
			{
				T item;

				if (!TryGetValue(token, out item))
				{
					// This getter uses exact matching only; ancestors are not used as a fallback
					// here.
					throw new KeyNotFoundException();
				}

				return item;
			}
			set 
			{
				// Provided in case anyone wants to use this with 'add or update' semantics.
				this.Add(token, value, true /*overwrite*/);
			}
		}


		/// <summary>
		/// Returns the count.
		/// </summary>
		public int Count
		{
			get
			{
				// Counts only the stored tokens; the root node is not included.
				return _treeNodesByToken.Count;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initialize the HierarchicalStore class using the specified delimiter in an initial
		/// buffer capacity of approx. that can be up to 8192 unique names before any additional capacity is needed.
		/// </summary>
		public HierarchicalStore(
			char tokenSeparator) :
			this(tokenSeparator, 8 * 1024, StringComparison.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// Initialize the HierarchicalStore class using the specified delimiter in an initial
		/// buffer capacity of approximate "initialCapacity" unique names before any additional capacity is needed.
		/// </summary>
		public HierarchicalStore(
			char tokenSeparator,
			int initialCapacity,
			StringComparison tokenComparison)
		{
			_tokenComparison = tokenComparison;
			_tokenSeparator = tokenSeparator;
			_tokenComparison = tokenComparison;
			_treeNodesByToken = new Dictionary<string, HierarchicalTreeNode<T>>(initialCapacity, GetKeyComparer(tokenComparison));
			// Clear needs the dictionary to exist already, so this call must come after it is
			// created. It also creates the root node.
			Clear();
		}
		#endregion

		#region try methods
		/// <summary>
		/// Lookup the specified 'token'.  
		/// If 'token' can't be found and exact match is turned off, then the closest
		/// token is returned. If the token can't be found and exact match is required, then
		/// the return result is false. If the token is found, then the 'referencedObject' is
		/// returned with the corresponding result.
		/// </summary>
		public bool TryGetValue(string token, out T referencedObject)
		{
			return this.TryGetValue(token, true /*exactMatch*/, out referencedObject);
		}

		/// <summary>
		/// Lookup the specified 'token'.  
		/// If 'token' can't be found and exact match is turned off, then the closest
		/// token is returned. If the token can't be found and exact match is required, then
		/// the return result is false. If the token is found, then the 'referencedObject' is
		/// returned with the corresponding result.
		/// </summary>
		public bool TryGetValue(
			string token,
			bool exactMatch,
			out T referencedObject)
		{
			if (token == null)
			{
				throw new ArgumentNullException(nameof(token));
			}

			token = this.FormatToken(token);

			HierarchicalTreeNode<T> treeNode;

			if (!this.FindClosestNode(token, out treeNode))
			{
				// With exactMatch false, the nearest stored ancestor's object is returned. For
				// example, with only "a" stored, looking up "a/b" yields the object for "a". A
				// null or root result still counts as not found.
				if (exactMatch || treeNode == null || treeNode == _rootNode)
				{
					referencedObject = default(T);
					return false;
				}
				else
				{
					referencedObject = treeNode._referencedObject;
					return true;
				}
			}
			else
			{
				referencedObject = treeNode._referencedObject;
				return true;
			}
		}
		#endregion

		#region Maintenance methods

		/// <summary>
		/// Clear the hierarchical tree of all names and objects.
		/// </summary>
		public void Clear()
		{
			// The root node is never put in the dictionary, so it is not included in Count. It
			// only acts as the parent of top-level entries.
			_rootNode = new HierarchicalTreeNode<T>(string.Empty /*token*/, default(T)/*referencedObject*/);
			_treeNodesByToken.Clear();
		}
		#endregion

		#region Insert tree node

		/// <summary>
		///  Internal helper to insert a given object to the tree.
		/// </summary>
		private void Add(
			string token,
			T referencedObject,
			bool overwrite)
		{
			if (token == null)
			{
				throw new ArgumentNullException(nameof(token));
			}

			// Trailing separators are trimmed before storing, so "a/b/" and "a/b" name the same
			// entry.
			token = this.FormatToken(token);

			HierarchicalTreeNode<T> treeNode;

			if (!this.FindClosestNode(token, out treeNode))
			{
				// The parent is the nearest ancestor stored at the time of insertion. Parent links
				// of nodes that are already stored are not changed by this insert.
				HierarchicalTreeNode<T> newChild = new HierarchicalTreeNode<T>(token, referencedObject);

				if (treeNode == null)
				{
					// No stored ancestor was found, so add directly to the root.
					treeNode = _rootNode;
				}

				AddNode(treeNode, newChild);
			}
			else // Already exists
			{
				if (!overwrite)
				{
					// Plain adds reject duplicates. The indexer setter passes overwrite so that it
					// replaces the value instead.
					throw new ArgumentException("A node with the same token already exists");
				}

				// Overwrite the object we found.
				treeNode._referencedObject = referencedObject;
			}
		}
		#endregion

		#region Remove tree node

		/// <summary>
		/// Adds childNode to children of the parentNode.
		/// Also adds an entry to _treeNodesByToken for faster lookup.
		/// </summary>
		private void AddNode(
			HierarchicalTreeNode<T> parentNode,
			HierarchicalTreeNode<T> childNode)
		{
			ReparentNode(parentNode, childNode);

			// Dictionary.Add throws on a duplicate key, so this must only run after
			// FindClosestNode has reported that no exact match exists.
			_treeNodesByToken.Add(childNode._token, childNode);
		}

		public bool Remove(string token, bool removeChildren)
		{
			if (token == null)
			{
				throw new ArgumentNullException(nameof(token));
			}

			return false;
		}

		#endregion

		#region Reparent Node
		/// <summary>
		/// Internal helper to change the parent node.
		/// </summary>
		private static void ReparentNode(
			HierarchicalTreeNode<T> parentNode,
			HierarchicalTreeNode<T> childNode)
		{
			childNode._parent = parentNode;
		}

		private string FormatToken(
			string token)
		{
			if (_tokenSeparator != '\0')
			{
				// Remove the end separator (if any)
				return token.TrimEnd(_tokenSeparator);
			}
			else
			{
				return token;
			}
		}
		#endregion

		#region Internal methods that support tree lookup
		
		/// <summary>
		/// Find the closest node matching 'token'.
		/// The return result may not be an exact match. It will be the longest branch
		/// that does actually match.
		/// </summary>
		public bool FindClosestNode(
			string token,
			out HierarchicalTreeNode<T> closestNode)
		{
			return FindClosestNodeHelper(token, out closestNode);		
		}

		/// <summary>
		/// Internal recursive helper for the the FindClosestNode() method.
		/// </summary>
		private bool FindClosestNodeHelper(
			string token,
			out HierarchicalTreeNode<T> closestNode)
		{
			closestNode = null;

			if(_treeNodesByToken.TryGetValue(token, out HierarchicalTreeNode<T> foundNode))
			{
				closestNode = foundNode;
				return true;
			}

			// Each call strips the last segment, so "a/b/c" is tried as "a/b/c", then "a/b", then
			// "a". The first stored key wins and becomes closestNode, and the method still returns
			// false because the match is not exact.
			int indexOfTokenSeparator = token.LastIndexOf(_tokenSeparator);

			if (indexOfTokenSeparator == -1)
			{
				// A token without separators falls back to the empty key, so a value stored under
				// "" acts as the ancestor of every top-level token. An empty token stops here,
				// which ends the recursion.
				if (token.Length > 0)
				{
					// Don't include the root node if it has nothing
					FindClosestNodeHelper(string.Empty /*token*/, out closestNode);
				}

				return false;
			}

			// The result of the shorter lookup is ignored on purpose; only its closestNode is
			// kept, so any hit on an ancestor is reported as a non-exact match.
			FindClosestNodeHelper(token.Substring(0, indexOfTokenSeparator), out closestNode);

			return false;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Enumerate all of the parents of the specified token
		/// </summary>
		public IEnumerable<EnumeratedHierarchicalNode<T>> EnumParents(string token)
		{
			return new EnumParentsEnumerable(this, token);
		}

		/// <summary>
		/// Invoke 'callback' for each parent of the specified token until it returns true.
		/// </summary>
		public bool EnumParents(
			string token,
			EnumNodeCallback callback,
			object param)
		{
			foreach (EnumeratedHierarchicalNode<T> node in this.EnumParents(token))
			{
				// Enumeration stops at the first callback that returns true, and that result is
				// passed back to the caller. False means no callback accepted a node.
				if (callback(node.ReferencedObject, param))
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region EnumCallback

		/// <summary>
		/// Class for enumerating all parents in the hierarchy of a given token.
		/// </summary>
		sealed class EnumParentsEnumerable : IEnumerable<EnumeratedHierarchicalNode<T>>
		{
			private HierarchicalStore<T> _hierarchicalStore;
			private string _token;

			public EnumParentsEnumerable(
				HierarchicalStore<T> hierarchicalStore,
				string token)
			{
				_hierarchicalStore = hierarchicalStore;
				_token = token;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<EnumeratedHierarchicalNode<T>>)this).GetEnumerator();
			}

			IEnumerator<EnumeratedHierarchicalNode<T>> IEnumerable<EnumeratedHierarchicalNode<T>>.GetEnumerator()
			{
				return new EnumParentsEnumerator(_hierarchicalStore, _token);
			}
		}

		sealed class EnumParentsEnumerator : IEnumerator<EnumeratedHierarchicalNode<T>>
		{
			private HierarchicalStore<T> _hierarchicalStore;
			private string _token;

			private EnumeratedHierarchicalNode<T> _current;
			private HierarchicalTreeNode<T> _currentParent;

			EnumeratedHierarchicalNode<T> IEnumerator<EnumeratedHierarchicalNode<T>>.Current
			{
				get
				{
					return _current;
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return ((IEnumerator<EnumeratedHierarchicalNode<T>>)this).Current;
				}
			}

			public EnumParentsEnumerator(
				HierarchicalStore<T> hierarchicalStore,
				string token)
			{
				_hierarchicalStore = hierarchicalStore;
				this._token = token;

				this.Reset();
			}

			public bool MoveNext()
			{
				if (_currentParent == null)
				{
					_current = null;

					return false;
				}

				// The walk stops at the first node whose parent is null, which is the root. The
				// root's value is therefore never yielded, and the node the lookup started from is
				// yielded first.
				if (_currentParent._parent != null)
				{
					_current = new EnumeratedHierarchicalNode<T>(_currentParent._token, _currentParent._referencedObject);
					_currentParent = _currentParent._parent;

					return true;
				}

				_current = null;

				return false;
			}

			public void Reset()
			{
				_current = null;

				// The walk starts from the token's own node or its nearest stored ancestor. If
				// neither exists, _currentParent is null and the enumeration is empty.
				_hierarchicalStore.FindClosestNode(this._token, out _currentParent);
			}

			void IDisposable.Dispose()
			{
				// The enumerator holds no resources, so there is nothing to release.
				return;
			}
		}
		#endregion

		#region other Helpers

		#region EnumCallback

		public delegate bool EnumNodeCallback(T referencedObject, object param);
		#endregion
		#endregion
		#region IsSubItem

		/// <summary>
		/// True if 'item' is a sub item of 'parent'
		/// </summary>
		public bool IsSubItem(
			string item,
			string parent)
		{
			// With a '\0' separator there is no segment boundary, so nothing counts as a sub item.
			if ((_tokenSeparator != '\0') &&
				item.StartsWith(parent, _tokenComparison))
			{
				// Check for MSRDA\abc/def, either use character as:

				// MSRDA\abc/def
				// parent->
				if (item.Length == parent.Length)
				{
					// Equal lengths after a successful StartsWith means the strings are equal, and
					// an item counts as a sub item of itself.
					return true;
				}

				// MSRDA\abc/def/123
				//   item->

				//       MSRDA\abc/
				// parent->

				// Check for it or not it has the ending '\' character already
				if (parent.Length > 0 &&
					parent[parent.Length - 1] == _tokenSeparator)
				{
					return true;
				}

				// Is there a '\' as the next character?
				return (item[parent.Length] == _tokenSeparator);
			}
			return false;
		}
		#endregion

		#region Private helpers
		/// <summary>
		/// The dictionary comparer is chosen to match _tokenComparison, so key lookups and the
		/// StartsWith check in IsSubItem treat case and culture the same way.
		/// </summary>
		private static StringComparer GetKeyComparer(StringComparison compare)
		{
			switch (compare)
			{
				case System.StringComparison.CurrentCulture:
					return System.StringComparer.CurrentCulture;

				case System.StringComparison.CurrentCultureIgnoreCase:
					return System.StringComparer.CurrentCultureIgnoreCase;

				case System.StringComparison.InvariantCulture:
					return System.StringComparer.InvariantCulture;

				case System.StringComparison.InvariantCultureIgnoreCase:
					return System.StringComparer.InvariantCultureIgnoreCase;

				case System.StringComparison.Ordinal:
					return System.StringComparer.Ordinal;

				case System.StringComparison.OrdinalIgnoreCase:
					return System.StringComparer.OrdinalIgnoreCase;

				default:
					// Only the six defined StringComparison values are accepted. Any other value
					// makes the constructor fail.
					throw new System.NotSupportedException();
			}

		}
		#endregion

		#region HieararchicalTreeNode

		/// <summary>
		/// The nq specifier shows the string without quotes in the debugger.
		/// </summary>
		[DebuggerDisplay("{DebuggerDisplayString(),nq}")]
		internal sealed class HierarchicalTreeNode<X>
		{
			private string DebuggerDisplayString()
			{
				return FormattableString.Invariant($"{this.GetType().Name}. '{_token}'");
			}

			public HierarchicalTreeNode<X> _parent;
			public X _referencedObject;
			/// <summary>
			/// This holds the token after FormatToken has been applied.
			/// </summary>
			public string _token; // just the token, not the /complete token

			public HierarchicalTreeNode(string token, X referencedObject)
			{
				_token = token;
				_referencedObject = referencedObject;
			}
		}
		#endregion
	}
}
