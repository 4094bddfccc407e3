using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    ///     Class defining a customized viewitem for layout changes. Used exclusively to replace an exisiting viewitem in a
    ///     given layout when using ApplyCamerasAndAlgoToView function
    /// </summary>
    public class CustomViewItem
    {
        /// <summary>
        ///     Constructor for custom viewitem - set the Origin ViewItem Id
        /// </summary>
        /// <param name="id">The viewitem id of the viewitem to replace</param>
        public CustomViewItem(Guid id)
        {
            // the Id
            var collection = new VmoPropertyCollection();
            // Stored as a string so the Id getter can parse it back to a Guid.
            collection.Add("Id", id.ToString());

            // the definition xml 
            collection.Add("DefinitionXml", string.Empty);

            // Only the id and an empty definition; no repository is attached to this object.
            ObjectProperties = collection;

            // custom properties
            CustomProperties = new CustomPropertyCollection(null, id.ToString());
        }

        /// <summary>
        ///     The Guid id of the custom viewitem
        /// </summary>
        public Guid Id => new Guid(ObjectProperties.GetPropertyValue<string>("Id"));

        public string DefinitionXml
        {
            get => ObjectProperties.GetPropertyValue<string>("DefinitionXml");
            set => ObjectProperties.SetPropertyValue("DefinitionXml", value);
        }

        public CustomPropertyCollection CustomProperties { get; }

        internal VmoPropertyCollection ObjectProperties { get; }
    }
}
