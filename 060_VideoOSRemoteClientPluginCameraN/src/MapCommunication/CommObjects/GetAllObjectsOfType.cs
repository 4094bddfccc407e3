/*
 * A request for CommServerCalls.GetAllObjectsOfType. It carries an element ID, a depth limit, an
 * object type, a relation type and a flag for including the root. Every field can be reset after
 * construction except the request ID.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
{
    internal class GetAllObjectsOfType : RequestObject
    {
        private string _elementId;
        private int _maxLevels;
        private Guid _type;
        private Guid _relationType;
        private bool _includeRoot;

        internal string ElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }
        internal int MaxLevels
        {
            get { return _maxLevels; }
            set { _maxLevels = value; }
        }
        internal Guid Type
        {
            get { return _type; }
            set { _type = value; }
        }
        internal Guid RelationType
        {
            get { return _relationType; }
            set { _relationType = value; }
        }
        internal bool IncludeRoot
        {
            get { return _includeRoot; }
            set { _includeRoot = value; }
        }

        /// <summary>
        /// The parameter order is type, relationType, elementId, maxLevels, includeRoot, requestID.
        /// Type and RelationType are both Guid, so swapping them still compiles.
        /// </summary>
        internal GetAllObjectsOfType(Guid type, Guid relationType, string elementId, int maxLevels, bool includeRoot, int requestID)
        {
            _type = type;
            _relationType = relationType;
            _elementId = elementId;
            _maxLevels = maxLevels;
            _includeRoot = includeRoot;
            _requestID = requestID;
        }
    }
}
