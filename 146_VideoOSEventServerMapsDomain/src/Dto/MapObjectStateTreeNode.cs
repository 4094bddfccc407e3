/*
 * Pairs a MapObjectState with an owner ID string as a data contract. Both are serialized members
 * under their property names, and ExtensionData holds incoming members this class does not define.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapObjectStateTreeNode", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public partial class MapObjectStateTreeNode : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private MapObjectState _objectState;

        /// <summary>
        /// Plain string with no format check; null or empty is stored as given.
        /// </summary>
        private string _ownerID;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual MapObjectState ObjectState {
            get {
                return this._objectState;
            }
            set {
                this._objectState = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string OwnerID {
            get {
                return this._ownerID;
            }
            set {
                this._ownerID = value;
            }
        }
        
        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        public MapObjectStateTreeNode() {
        }
        
        /// <summary>
        /// Holds the given state by reference, so later changes to that MapObjectState show through
        /// this node.
        /// </summary>
        public MapObjectStateTreeNode(MapObjectState objectState, string ownerID)
        {
            ObjectState = objectState;
            OwnerID = ownerID;
        }

        /// <summary>
        /// Copies the two references only: both nodes then share one MapObjectState, and the new
        /// node's ExtensionData starts null. Passing null throws NullReferenceException.
        /// </summary>
        public MapObjectStateTreeNode(MapObjectStateTreeNode mapObjectStateTreeNode)
        {
            ObjectState = mapObjectStateTreeNode.ObjectState;
            OwnerID = mapObjectStateTreeNode.OwnerID;
        }
    }
}
