/*
 * Pairs a VisualElement with a deleted flag, both serialized. The copy constructor duplicates the
 * element through VisualElement's copy constructor.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="VisualElementChange", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElementChange : object, IExtensibleDataObject
    {
        
        protected bool _deleted;
        protected ExtensionDataObject _extensionData;
        protected VisualElement _visualElement;
        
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
        public virtual bool Deleted
        {
            get
            {
                return this._deleted;
            }
            set
            {
                this._deleted = value;
            }
        }

        [DataMemberAttribute()]
        public virtual VisualElement VisualElement
        {
            get
            {
                return this._visualElement;
            }
            set
            {
                this._visualElement = value;
            }
        }

        public VisualElementChange()
        {
        }

        /// <summary>
        /// Keeps the given element reference, so the caller and this change share it.
        /// </summary>
        public VisualElementChange(VisualElement visualElement, bool deleted)
        {
            this.VisualElement = visualElement;
            this.Deleted = deleted;
        }

        /// <summary>
        /// The source and its VisualElement must both be non-null, because the element is copied
        /// without a null check and VisualElement's copy constructor reads its members. The copy
        /// gets new TypeID objects, so editing it leaves the source change untouched.
        /// </summary>
        public VisualElementChange(VisualElementChange visualElementChange)
        {
            this.Deleted = visualElementChange.Deleted;
            this.VisualElement = new VisualElement(visualElementChange.VisualElement);
        }
    }
}
