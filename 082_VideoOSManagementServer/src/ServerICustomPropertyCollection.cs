/*
 * Presents the custom properties of one object, identified by a parent id, as a read-only
 * ICustomProperties lookup. Nothing is queried at construction. The first call to Contains, the
 * indexer or enumeration loads every property once through SecurePopulate and wraps each in a
 * ServerICustomProperty, and later calls reuse that cached set.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implements ICustomPropertyCollection
    /// </summary>
    internal class ServerICustomPropertyCollection : ICustomProperties
    {
        private IGeminiRequestContext _requestContext;
        private string _parentId;
        /// <summary>
        /// When true, the caller has already checked read access, so loading uses the query without
        /// a security check.
        /// </summary>
        private bool _readAccessVerified;
        private Dictionary<string, ICustomProperty> _customProperties;

        #region ICustomProperties interface
        /// <summary>
        /// The public constructor always takes the security-checked path.
        /// </summary>
        public ServerICustomPropertyCollection(IGeminiRequestContext requestContext, string parentId)
            : this(requestContext, parentId, false)
        {
        }

        internal ServerICustomPropertyCollection(IGeminiRequestContext requestContext, string parentId, bool readAccessVerified)
        {
            // A null context is rejected with ArgumentException rather than ArgumentNullException.
            if (requestContext == null)
            {
                throw new ArgumentException("requestContext cannot be null", "requestContext");
            }
            _requestContext = requestContext;
            _parentId = parentId;
            _readAccessVerified = readAccessVerified;
        }

        public bool Contains(string propertyName)
        {
            SecurePopulate();
            return _customProperties.ContainsKey(propertyName);
        }

        /// <summary>
        /// Returns null, not an exception, when no property has that name.
        /// </summary>
        public ICustomProperty this[string index]
        {
            get
            {
                SecurePopulate();
                ICustomProperty customProperty;
                if (_customProperties.TryGetValue(index, out customProperty))
                {
                    return customProperty;
                }
                return null;
            }

        }

        public IEnumerator<ICustomProperty> GetEnumerator()
        {
            SecurePopulate();
            return _customProperties.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion ICustomProperties interface

        #region help-method
        /// <summary>
        /// Loads only while the cache is null, so properties added to the store after the first
        /// access are not seen by this instance.
        /// </summary>
        private void SecurePopulate()
        {
            if (_customProperties == null)
            {
                // Names are compared ignoring case, so Contains("A") and Contains("a") agree; two
                // stored names that differ only in case would make Add throw ArgumentException.
                _customProperties = new Dictionary<string, ICustomProperty>(StringComparer.OrdinalIgnoreCase);
                CustomProperty[] customPropertys;
                if (_readAccessVerified)
                {
                    customPropertys = CustomProperty.GetCustomPropertiesNoSecurity(_requestContext, _parentId);
                }
                else
                {
                    customPropertys = CustomProperty.GetCustomProperties(_requestContext, _parentId);
                }
                foreach (CustomProperty customProperty in customPropertys)
                {
                    _customProperties.Add(customProperty.Name, new ServerICustomProperty(_requestContext, customProperty));
                }
            }
        }
        #endregion help-method
    }
}
