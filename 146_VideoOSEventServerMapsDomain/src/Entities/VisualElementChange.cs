/*
 * Data contract reporting a change to one visual element, carrying the element and a Deleted flag.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "VisualElementChange", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElementChange : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual VisualElement VisualElement { get; set; }
        [DataMember]
        public virtual Boolean Deleted { get; set; }

        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData { get; set; }

        public VisualElementChange() : base() { }

        /// <summary>
        /// Keeps the given element reference rather than copying it.
        /// </summary>
        public VisualElementChange(VisualElement visualElement, Boolean deleted)
        {
            this.VisualElement = visualElement;
            Deleted = deleted;
        }

        /// <summary>
        /// Deep-copies the element through VisualElement's copy constructor, so the source must
        /// have a non-null VisualElement.
        /// </summary>
        public VisualElementChange(VisualElementChange visualElementChange)
        {
            Deleted = visualElementChange.Deleted;
            VisualElement = new VisualElement(visualElementChange.VisualElement);
        }
    }
}
