/*
 * Carries one map object's state together with an owner identifier as a WCF data contract. It
 * implements IExtensibleDataObject, so members the contract does not declare survive a
 * deserialize-then-serialize round trip in ExtensionData.
 */
using System;
using System.IO.Compression;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Status
{
    /// <summary>
    /// The contract name and namespace fix the XML names on the wire, so changing either changes
    /// what existing clients must send and expect.
    /// </summary>
    [DataContract(Name = "MapObjectStateTreeNode", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapObjectStateTreeNode : IExtensibleDataObject
    {
        protected MapObjectState _objectState;
        protected String _ownerID;

        protected ExtensionDataObject _extensionData;

        [DataMember]
        public virtual MapObjectState ObjectState
        {
            get { return _objectState; }
            set { _objectState = value; }
        }
        [DataMember]
        public virtual String OwnerID
        {
            get { return _ownerID; }
            set { _ownerID = value; }
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public MapObjectStateTreeNode()
        {
        }

        public MapObjectStateTreeNode(MapObjectState objectState, String ownerID)
        {
            ObjectState = objectState;
            OwnerID = ownerID;
        }

        /// <summary>
        /// Copies both data members but not ExtensionData; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public MapObjectStateTreeNode(MapObjectStateTreeNode mapObjectStateTreeNode)
        {
            ObjectState = mapObjectStateTreeNode.ObjectState;
            OwnerID = mapObjectStateTreeNode.OwnerID;
        }
    }
}
