/*
 * Carries one entry for building a tree: its own TypeID, the TypeID of its visual owner, a display
 * name and an IsCyclic flag, all serialized. The copy constructor gives the new entry its own
 * TypeID objects, so it can be changed without affecting the source.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="TypeForTree", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeForTree : object, IExtensibleDataObject
    {
        private TypeID IDField;
        private string NameField;
        private TypeID VisualOwnerIDField;
        /// <summary>
        /// Stored exactly as passed; nothing here detects cycles.
        /// </summary>
        private bool IsCyclicField;
        protected ExtensionDataObject _extensionData;

        public virtual ExtensionDataObject ExtensionData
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

        [DataMemberAttribute()]
        public virtual TypeID ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual TypeID VisualOwnerID
        {
            get
            {
                return this.VisualOwnerIDField;
            }
            set
            {
                this.VisualOwnerIDField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual bool IsCyclic
        {
            get
            {
                return this.IsCyclicField;
            }
            set
            {
                this.IsCyclicField = value;
            }
        }

        public TypeForTree()
        {
        }

        /// <summary>
        /// Keeps the given TypeID references, so the caller and this entry share them; the copy
        /// constructor is the way to get independent TypeIDs. visualOwnerID is the second argument
        /// and name is the third.
        /// </summary>
        public TypeForTree(TypeID ID, TypeID visualOwnerID, string name, bool isCyclic)
        {
            this.ID = ID;
            this.VisualOwnerID = visualOwnerID;
            this.Name = name;
            this.IsCyclic = isCyclic;
        }

        public TypeForTree(TypeForTree typeForTree)
        {
            // A null source ID leaves this ID null. Otherwise a new TypeID with the same ID
            // string, Type and ServerID is created. The source itself must not be null.
            if (typeForTree.ID != null)
            {
                this.ID = new TypeID(typeForTree.ID);
            }
            if (typeForTree.VisualOwnerID != null)
            {
                this.VisualOwnerID = new TypeID(typeForTree.VisualOwnerID);
            }
            this.Name = typeForTree.Name;
            this.IsCyclic = typeForTree.IsCyclic;
        }
    }
}
