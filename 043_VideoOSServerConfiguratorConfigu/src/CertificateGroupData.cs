using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the configuration data for the presentation layer
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class CertificateGroupData : ExtensibleDataObject
    {
        /// <summary>
        /// The unique id of the group
        /// </summary>
        [DataMember(Order = 0)]
        public Guid Id { get; set; }

        /// <summary>
        /// Indicates if the encryption feature should be available for this certificate group
        /// </summary>
        [DataMember(Order = 1)]
        public bool UseEncryption { get; set; }

        /// <summary>
        /// Selected certificate data based on a filter of the <see cref="FilterStrings"/>
        /// </summary>
        [XmlElement(IsNullable = false)]
        [DataMember(Order = 2, EmitDefaultValue = false)]
        public SelectedCertificate SelectedCertificate { get; set; }

        /// <summary>
        /// The presentation implementation type
        /// </summary>
        [DataMember(Order = 3)]
        public string PresentationImplementationType { get; set; }

        /// <summary>
        /// The relative file path of the presentation implementation assembly file path
        /// </summary>
        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string PresentationImplementationAssemblyFile { get; set; }

        /// <summary>
        /// The title key that is used together with <see cref="ApplicationInformation.LocalizationPath"/> to get a localized text string
        /// </summary>
        [DataMember(Order = 5)]
        public string TitleKey { get; set; }

        /// <summary>
        /// The subtitle key that is used together with <see cref="ApplicationInformation.LocalizationPath"/> to get a localized text string
        /// </summary>
        [DataMember(Order = 6)]
        public string SubtitleKey { get; set; }

        /// <summary>
        /// List of filter strings that are used for subject names to filter.
        /// The generated list is based on the filter strings where the ending part is striped off
        /// until the whole subject name has been processed
        /// Example: 
        ///     Filterstring = surveillance
        ///     Subject namne = Surveillance Agency 
        ///     List generated = 
        ///         1. Surveillance
        ///         2. Surveillance Agency
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "This property needs to be serialized")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This property needs to be serialized")]
        [XmlArray]
        [DataMember(Order = 7)]
        public FilterStringCollection FilterStrings { get; set; } = new FilterStringCollection();
    }

    /// <summary>
    /// A named subclass of List&lt;string&gt; lets the collection contract give the serialized list
    /// its own name with an empty namespace.
    /// </summary>
    [Serializable]
    [CollectionDataContract(Namespace = "")]
    public class FilterStringCollection : List<string>
    {
        //Needed by DCS
        public FilterStringCollection()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">The collection of filter strings</param>
        public FilterStringCollection(IEnumerable<string> collection) : base(collection ?? System.Linq.Enumerable.Empty<string>())
        {
        }
    }
}
