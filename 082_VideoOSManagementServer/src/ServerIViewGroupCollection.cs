/*
 * Exposes the view groups directly beneath one parent group as a lazily loaded, read-only
 * collection. Nothing is queried at construction. The first call to Contains, to either indexer or
 * to enumeration runs SecurePopulate, which fetches the child groups once and caches them keyed by
 * Id, so later changes on the server are not seen by this instance. The readAccessVerified flag
 * picks the query that skips the security check, and it is handed on to every ServerIViewGroup
 * created, so access verified higher up the tree is not checked again below.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Platform;

namespace VideoOS.Management.Server
{
    internal class ServerIViewGroupCollection : IViewGroups
    {
        IGeminiRequestContext _requestContext;
        bool _readAccessVerified;
        string _parentId;
        /// <summary>
        /// Null until SecurePopulate first runs; keys are group Ids, compared ignoring case.
        /// </summary>
        Dictionary<string, IViewGroup> _viewGroups;

        /// <summary>
        /// Creates an instance of the <see cref="ServerIViewGroupCollection"/> collection.
        /// </summary>
        /// <param name="requestContext"><see cref="IGeminiRequestContext"/></param>
        /// <param name="parentId">Handle to the parent ICoreGroup</param>
        public ServerIViewGroupCollection(IGeminiRequestContext requestContext, string parentId)
            : this(requestContext, parentId, false)
        {
        }

        /// <summary>
        /// Rejecting a null context here means SecurePopulate and every child group always receive
        /// a context; parentId is passed to the query unchecked.
        /// </summary>
        internal ServerIViewGroupCollection(IGeminiRequestContext requestContext, string parentId, bool readAccessVerified)
        {
            if (requestContext == null)
            {
                throw new ArgumentException("requestContext cannot be null", "requestContext");
            }

            _requestContext = requestContext;
            _parentId = parentId;
            _readAccessVerified = readAccessVerified;
        }

        /// <summary>
        /// Tests for the presence of the view group in the collection.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>True if the view group exists in the collection.</returns>
        public bool Contains(string key)
        {
            SecurePopulate();
            // Looks up by group name, not by Id, through the string indexer, so the match is
            // case-sensitive even though the dictionary keys are not.
            return this[key] != null;
        }

        /// <summary>
        /// Indexer - given the id of the view group
        /// </summary>
        /// <param name="id"></param>
        /// <returns>IViewGroup</returns>
        public IViewGroup this[Guid id]
        {
            get
            {
                SecurePopulate();
                // Guid.ToString yields the lowercase hyphenated form, and the ignore-case comparer
                // lets it still match an Id stored in upper case.
                if (_viewGroups.TryGetValue(id.ToString(), out IViewGroup viewGroup))
                {
                    return viewGroup;
                }
                return null;
            }
        }

        /// <summary>
        /// Indexer - given the name of the view group
        /// </summary>
        /// <param name="index"></param>
        /// <returns>IViewGroup</returns>
        public IViewGroup this[string index]
        {
            get
            {
                SecurePopulate();

                // A linear scan with case-sensitive equality; if two groups share a name,
                // whichever the dictionary yields first is returned, and a missing name gives
                // null.
                foreach (IViewGroup viewGroup in _viewGroups.Values)
                {
                    if (viewGroup.Name == index)
                    {
                        return viewGroup;
                    }
                }
                return null;
            }
        }

        #region IEnumerable<IViewGroup> Members

        /// <summary>
        /// Return a Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IViewGroup> GetEnumerator()
        {
            SecurePopulate();
            return _viewGroups.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private void SecurePopulate()
        {
            // Because the field stays non-null once assigned, the query runs at most once per
            // instance, even if it throws.
            if (_viewGroups == null)
            {
                _viewGroups = new Dictionary<string, IViewGroup>(StringComparer.OrdinalIgnoreCase);

                ServerGroup[] gp;
                if (_readAccessVerified)
                {
                    gp = ServerGroup.QueryServerGroupsByParentGroupIdNoSecurity(_requestContext, ServerGroup.EnumStructureType.ViewGroup, _parentId);
                }
                else
                {
                    gp = ServerGroup.QueryServerGroupsByParentGroupId(_requestContext, ServerGroup.EnumStructureType.ViewGroup, _parentId);
                }

                foreach (ServerGroup g in gp)
                {
                    // Add throws ArgumentException if the query returns the same Id twice,
                    // ignoring case.
                    _viewGroups.Add(g.Id, new ServerIViewGroup(_requestContext, g, _readAccessVerified));
                }
            }
        }
    }
}
