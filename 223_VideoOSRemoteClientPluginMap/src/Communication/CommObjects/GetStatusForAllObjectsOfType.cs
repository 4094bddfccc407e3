/*
 * Status query over objects of a type beneath a string ID. It has RelationType and MaxLevels
 * fields like those in GetAllObjectsOfType, and all of them can be set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetStatusForAllObjectsOfType : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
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

        private int _maxLevels;
        internal int MaxLevels
        {
            get { return _maxLevels; }
            set { _maxLevels = value; }
        }

        /// <summary>
        /// Inside this constructor the parameter named ID hides the property of the same name, so
        /// _id = ID reads the argument. The type and relationType parameters are adjacent Guids and
        /// can be swapped without a compile error.
        /// </summary>
        internal GetStatusForAllObjectsOfType(int requestID, string ID, System.Guid type, System.Guid relationType, int maxLevels)
        {
            _requestID = requestID;
            _id = ID;
            _type = type;
            _relationType = relationType;
            _maxLevels = maxLevels;
        }
    }
}
