/*
 * Parameters for a typed lookup under an element: a type Guid, a relation type Guid, the element
 * ID, a MaxLevels count and an IncludeRoot flag, all of which can be set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetAllObjectsOfType : RequestObject
    {
        private string _elementId;
        internal string ElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }

        private int _maxLevels;
        internal int MaxLevels
        {
            get { return _maxLevels; }
            set { _maxLevels = value; }
        }

        private System.Guid _type;
        internal System.Guid Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private System.Guid _relationType;
        internal System.Guid RelationType
        {
            get { return _relationType; }
            set { _relationType = value; }
        }

        private bool _includeRoot;
        internal bool IncludeRoot
        {
            get { return _includeRoot; }
            set { _includeRoot = value; }
        }

        /// <summary>
        /// The argument order puts type and relationType first and requestID last. Both leading
        /// parameters are Guids, so passing them in swapped order compiles without error and
        /// silently exchanges Type and RelationType.
        /// </summary>
        internal GetAllObjectsOfType(
            System.Guid type,
            System.Guid relationType,
            string elementId,
            int maxLevels,
            bool includeRoot,
            int requestID)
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
