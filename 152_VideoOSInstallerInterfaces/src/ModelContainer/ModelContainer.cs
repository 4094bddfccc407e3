using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VideoOS.Installer.Interfaces.ModelContainer
{
    /// <summary>
    /// A generic model container where you can specify an interface to limit the serialized set of members in <see cref="ModelContainer{T}"/>.
    /// <para>
    /// The model container is handling binding between model and UI. It also provides serialization capabilities for the model.
    /// </para>
    /// </summary>
    /// <typeparam name="T">The type of the model.</typeparam>
    public abstract class ModelContainer<T> : IModelContainer
    {
        /// <inheritdoc cref="IModelContainer.Content"/>
        public T Content { get; set; }

        /// <inheritdoc cref="IModelContainer.Interfaces"/>
        public Type[] Interfaces { get; }

        /// <inheritdoc />
        object IModelContainer.Content => Content;

        /// <inheritdoc />
        IEnumerable<Type> IModelContainer.Interfaces => Interfaces;

        /// <inheritdoc />
        void IModelContainer.Persist()
        {
            // Explicit interface member forwards to the protected abstract Persist so subclasses
            // implement persistence without exposing it publicly.
            Persist();
        }

        /// <summary>
        /// Persists the stored content.
        /// </summary>
        protected abstract void Persist();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelContainer{T}"/> class
        /// with specified initial data and UI components.
        /// </summary>
        /// <param name="content">The initial model.</param>
        /// <param name="interfaces">Indicates which properties should be serialized.</param>
        protected ModelContainer(T content, params Type[] interfaces)
        {
            Content = content;
            // The array passed in is stored as is; params with no arguments gives an empty array,
            // not null.
            Interfaces = interfaces;
        }
    }

    /// <summary>
    /// A generic model container with hooks for serialization in <see cref="ModelContainerCustomSerialized{TModel}"/>.
    /// <para>
    /// The model container is handling binding between model and UI. It also provides serialization capabilities for the model.
    /// </para>
    /// </summary>
    /// <typeparam name="TModel">The type of the model.</typeparam>
    public abstract class ModelContainerCustomSerialized<TModel> : IXmlSerializable, IModelContainer
    {
        /// <inheritdoc cref="IModelContainer.Content"/>
        [XmlIgnore]
        protected TModel Content { get; set; }

        /// <inheritdoc />
        object IModelContainer.Content => Content;

        /// <inheritdoc />
        IEnumerable<Type> IModelContainer.Interfaces => Interfaces;

        /// <inheritdoc />
        void IModelContainer.Persist()
        {
            Persist();
        }

        /// <summary>
        /// Implementation of the model creation.
        /// </summary>
        /// <returns>A new model instance.</returns>
        protected abstract TModel CreateModel();

        /// <inheritdoc cref="IModelContainer.Interfaces"/>
        protected abstract IEnumerable<Type> Interfaces { get; }

        /// <summary>
        /// Persists the stored content.
        /// </summary>
        protected abstract void Persist();

        /// <summary>
        /// Write the stored model as element(s) in <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> for which the model should be serialized to.</param>
        protected abstract void SerializeModel(XmlWriter xmlWriter);

        /// <summary>
        /// Reads the element(s) of <see cref="XmlReader"/> into the current model.
        /// </summary>
        /// <param name="xmlReader">The <see cref="XmlReader"/> for which the model should de-serialized from.</param>
        protected abstract void DeserializeModel(XmlReader xmlReader);

        /// <inheritdoc cref="IXmlSerializable.GetSchema()"/>
        public XmlSchema GetSchema()
        {
            // No schema is provided; returning null is the expected value for
            // IXmlSerializable.GetSchema.
            return null;
        }

        /// <inheritdoc cref="IXmlSerializable.ReadXml(XmlReader)"/>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // An empty element such as <X/> has no end tag, so the loop below would misread the
            // following node; consume it and stop.
            if (reader.IsEmptyElement)
            {
                reader.Read(); // Discard the starting tag because we know it won't have any content
                return;
            }

            // Counts the child models read; it is not used to control the loop.
            int depth = 0;


            // Each pass reads one child and replaces Content, so with several children only the
            // last one remains in Content.
            while (reader.NodeType != XmlNodeType.EndElement)
            {

                reader.Read(); // Read the starting tag and advance to content

                // Initialize, otherwise the deserializer will clear the paragraph and add to any existing Paragraphs list"
                Content = CreateModel();
                DeserializeModel(reader);
                // Skips whitespace and comments so the loop condition sees the next element or the
                // parent's end tag.
                reader.MoveToContent();
                depth += 1;
            }

            // Simply discard the closing tag because we handle each beginning tag (in this while loop) as pairs of tags with possible whitespace contents inbetween
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                // Consumes the container's end tag so the outer serializer continues at the next
                // sibling.
                reader.ReadEndElement();
            }
        }

        /// <inheritdoc cref="IXmlSerializable.WriteXml(XmlWriter)"/>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // No wrapper element is written here; the caller's serializer has already opened the
            // container element.
            SerializeModel(writer);
        }
    }
}
