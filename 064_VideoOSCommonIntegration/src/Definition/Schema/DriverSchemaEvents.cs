/*
 * XmlSerializer reads and writes driver definition XML through these partial classes, and the
 * serializer attributes on each public property decide the XML shape. A property can become an
 * attribute, a repeated element, a wrapped list or element text. Events are held once in
 * eventsType, and other classes refer to them by reference id strings, such as
 * supportedeventType.eventreferenceid; FindByReferenceId turns such a string back into its event.
 * Apart from that lookup, the classes only store what the serializer gives them: counts and ids
 * stay strings, and no value is parsed or checked.
 */
namespace VideoOS.Common.Integration.Definition.Schema {
    using System;
    using System.Xml.Serialization;

    // Classes of the newer driver definition schema (xsd) that the older one lacks: the events list
    // of a hardware definition with the events that the hardware and its devices support by
    // reference, the allowed stream combinations and the metadata items of a device, and the
    // metadata entries of the definition.

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class eventsType {

        private eventType[] eventField;

        /// <summary>
        /// XmlElement on an array flattens it, so each item is a sibling event element directly
        /// inside the events element with no wrapper element; the @ prefix lets the C# keyword
        /// event be the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("event")]
        public eventType[] @event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }

        /// <summary>
        /// Finds the event with the given reference id, compared without case; null when there is none.
        /// </summary>
        public eventType FindByReferenceId(string referenceId) {
            // The array is null when nothing was assigned, for example when no event elements were
            // read, so the lookup reports no match instead of iterating a null array.
            if (this.@event == null)
                return null;
            // Linear scan in array order: when two events share a reference id, the first one
            // wins.
            foreach (eventType evt in this.@event) {
                // OrdinalIgnoreCase compares character codes without culture rules, so "abc" finds
                // an event with "ABC"; string.Compare also counts two nulls as equal, so a null
                // referenceId returns the first event whose referenceid is null.
                if (string.Compare(evt.referenceid, referenceId, StringComparison.OrdinalIgnoreCase) == 0)
                    return evt;
            }
            return null;
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class supportedeventType {

        private string eventreferenceidField;

        /// <summary>
        /// Written as an attribute of the element, holding the reference id string that
        /// FindByReferenceId can resolve.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string eventreferenceid {
            get {
                return this.eventreferenceidField;
            }
            set {
                this.eventreferenceidField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class supportedstreamtypeType {

        private streamcountType[] allowedconcurrentField;

        private string referenceidField;

        /// <summary>
        /// XmlArrayItem makes a wrapped list: one allowedconcurrent element holds one streamcount
        /// element per item, and IsNullable=false means items get no xsi:nil markup.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("streamcount", IsNullable=false)]
        public streamcountType[] allowedconcurrent {
            get {
                return this.allowedconcurrentField;
            }
            set {
                this.allowedconcurrentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
            }
        }

        /// <remarks/>
        public displaynameType displayname { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class streamcountType {

        private string streamtypeField;

        /// <summary>
        /// Holds the element's text content, not an attribute.
        /// </summary>
        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string streamtype {
            get {
                return this.streamtypeField;
            }
            set {
                this.streamtypeField = value;
            }
        }

        /// <summary>
        /// XmlText maps the element text, so streamcount streamtype="x" with text 2 gives
        /// streamtype "x" and value "2", both kept as strings and never parsed into numbers.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class metadataitemType {

        private capabilitiesType capabilitiesField;

        private string nameField;

        private string referenceidField;

        /// <summary>
        /// With no serializer attribute, this property maps to a child element named capabilities,
        /// unlike name and referenceid, which are attributes.
        /// </summary>
        public capabilitiesType capabilities {
            get {
                return this.capabilitiesField;
            }
            set {
                this.capabilitiesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referenceid {
            get {
                return this.referenceidField;
            }
            set {
                this.referenceidField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class metadataentryType {

        private string nameField;

        private typename typeField;

        private datatype datatypeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <summary>
        /// Named type in XML because the attribute name comes from the property name; its value is
        /// of the schema type typename.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typename type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public datatype datatype {
            get {
                return this.datatypeField;
            }
            set {
                this.datatypeField = value;
            }
        }
    }
}
