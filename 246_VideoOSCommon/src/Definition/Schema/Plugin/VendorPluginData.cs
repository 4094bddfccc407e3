/*
 * XmlSerializer classes for parts of the plug-in definition schema. Each public property maps to a
 * child element of the same name: on read the serializer fills the backing fields through the
 * setters, and on write it reads them through the getters. Optional value-typed elements follow
 * the XmlSerializer Specified convention, a companion bool marked XmlIgnore that decides whether
 * the element is written and is set when the element is read. Classes marked AnonymousType map to
 * elements with inline types, while the others name their XML namespace explicitly. Element names
 * and namespaces must therefore stay as they are for existing documents to load.
 */
namespace VideoOS.Common.Definition.Schema.Plugin
{
    // dataType, dynamiccapabilitiesTypePresetsRelative and ItemInformationType are brought over from the
    // plug-in schema classes of VideoOS.Common.Integration into this namespace (dataType without its
    // three display-name lists, whose types stand nowhere). The other classes of this file stand
    // nowhere else and hold only what their users read.

    /// <summary>
    /// A display name of the plug-in schema: the same element as the definition schema's display name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class displayname : displaynameType
    {
    }

    /// <summary>
    /// The product ids that an item is not used by; the counterpart of <see cref="InformationTypeUsedbyproductids"/>.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class InformationTypeNotusedbyproductids
    {

        /// <summary>
        /// Null until a document with productid elements is read or a caller assigns an array.
        /// </summary>
        private string[] productidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("productid")]
        public string[] productid
        {
            // XmlElement on an array writes each item as its own productid element, with no
            // wrapping element. A null array writes nothing, and on read the serializer builds the
            // array from the repeated elements.
            get
            {
                return this.productidField;
            }
            set
            {
                this.productidField = value;
            }
        }
    }

    /// <summary>
    /// The events element of a plug-in definition.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class definitionPluginEvents
    {
    }

    /// <summary>
    /// The ptz element of the dynamic capabilities.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dynamiccapabilitiesTypePtz
    {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class dynamiccapabilitiesTypePresetsRelative
    {

        /// <summary>
        /// The bool fields here have no Specified companion, so they are always written, false
        /// included.
        /// </summary>
        private bool isnumberedField;

        private int minnumberField;

        /// <summary>
        /// Pairs with minnumberField. With minnumber 5 and minnumberSpecified false, no minnumber
        /// element is written; setting the flag to true writes a minnumber element holding 5.
        /// </summary>
        private bool minnumberFieldSpecified;

        private int maxnumberField;

        private bool maxnumberFieldSpecified;

        private bool loadfromdeviceField;

        private bool devicelistonlyField;

        /// <remarks/>
        public bool isnumbered
        {
            get
            {
                return this.isnumberedField;
            }
            set
            {
                this.isnumberedField = value;
            }
        }

        /// <remarks/>
        public int minnumber
        {
            get
            {
                return this.minnumberField;
            }
            set
            {
                this.minnumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minnumberSpecified
        {
            // XmlIgnore keeps this flag out of the XML. On read the serializer sets it to true
            // when a minnumber element is present, so false together with minnumber 0 means the
            // element was absent, not that it held zero.
            get
            {
                return this.minnumberFieldSpecified;
            }
            set
            {
                this.minnumberFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int maxnumber
        {
            get
            {
                return this.maxnumberField;
            }
            set
            {
                this.maxnumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxnumberSpecified
        {
            // Works like minnumberSpecified, for the maxnumber element.
            get
            {
                return this.maxnumberFieldSpecified;
            }
            set
            {
                this.maxnumberFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool loadfromdevice
        {
            get
            {
                return this.loadfromdeviceField;
            }
            set
            {
                this.loadfromdeviceField = value;
            }
        }

        /// <remarks/>
        public bool devicelistonly
        {
            get
            {
                return this.devicelistonlyField;
            }
            set
            {
                this.devicelistonlyField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    public partial class dataType
    {

        /// <summary>
        /// datatype has no Specified flag, so it is written on every serialization.
        /// </summary>
        private dataTypeDatatype datatypeField;

        /// <summary>
        /// minvalue, maxvalue, resolution and defaultvalue are typed object. On write the
        /// serializer adds an xsi:type naming the runtime type, and on read callers must check the
        /// runtime type of whatever comes back before using it as a number.
        /// </summary>
        private object minvalueField;

        private object maxvalueField;

        private dataTypeUnit unitField;

        /// <summary>
        /// unit is written only while unitSpecified is true. After a read, unitSpecified false
        /// means the document had no unit element.
        /// </summary>
        private bool unitFieldSpecified;

        private object resolutionField;

        private object defaultvalueField;

        /// <remarks/>
        public dataTypeDatatype datatype
        {
            get
            {
                return this.datatypeField;
            }
            set
            {
                this.datatypeField = value;
            }
        }

        /// <remarks/>
        public object minvalue
        {
            get
            {
                return this.minvalueField;
            }
            set
            {
                this.minvalueField = value;
            }
        }

        /// <remarks/>
        public object maxvalue
        {
            get
            {
                return this.maxvalueField;
            }
            set
            {
                this.maxvalueField = value;
            }
        }

        /// <remarks/>
        public dataTypeUnit unit
        {
            get
            {
                return this.unitField;
            }
            set
            {
                this.unitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool unitSpecified
        {
            get
            {
                return this.unitFieldSpecified;
            }
            set
            {
                this.unitFieldSpecified = value;
            }
        }

        /// <remarks/>
        public object resolution
        {
            get
            {
                return this.resolutionField;
            }
            set
            {
                this.resolutionField = value;
            }
        }

        /// <remarks/>
        public object defaultvalue
        {
            get
            {
                return this.defaultvalueField;
            }
            set
            {
                this.defaultvalueField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://VideoOS.net/Surveillance/XMLSchema")]
    public partial class ItemInformationType : InformationType
    {

        /// <summary>
        /// Members inherited from InformationType are written before these. version is written only
        /// while versionSpecified is true: with version 2.5 and the flag set, the element holds 2.5
        /// in invariant format, and with the flag unset the element is left out.
        /// </summary>
        private double versionField;

        private bool versionFieldSpecified;

        /// <summary>
        /// fullversion and serialnumber have no flag: a null string writes no element, and any
        /// other value writes one.
        /// </summary>
        private string fullversionField;

        private string serialnumberField;

        /// <remarks/>
        public double version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified
        {
            // XmlIgnore keeps this flag out of the document; the serializer sets it on read when a
            // version element appears.
            get
            {
                return this.versionFieldSpecified;
            }
            set
            {
                this.versionFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string fullversion
        {
            get
            {
                return this.fullversionField;
            }
            set
            {
                this.fullversionField = value;
            }
        }

        /// <remarks/>
        public string serialnumber
        {
            get
            {
                return this.serialnumberField;
            }
            set
            {
                this.serialnumberField = value;
            }
        }
    }
}
