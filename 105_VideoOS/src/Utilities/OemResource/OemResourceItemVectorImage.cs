using System.Text;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// OEM Resource Item based on <see cref="VectorGraphicsResource"/>
    /// </summary>
    public class OemResourceItemVectorImage : OemResourceItemBase
    {
        /// <summary>
        /// Identifier string for resource type
        /// </summary>
        public const string ResourceTypeStringConst = "VectorGraphicsResource";

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemVectorImage"/> class.
        /// </summary>
        public OemResourceItemVectorImage()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemVectorImage"/> class with given node data.
        /// </summary>
        /// <param name="oemResourceItemNode">XML node defining resource item</param>
        public OemResourceItemVectorImage(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {}

        /// <summary>
        /// The image value of the resource
        /// </summary>
        public VectorGraphicsResource ResourceValue
        {
            get
            {
                // The getter always returns a new wrapper around the UTF-8 text, never null.
                return new VectorGraphicsResource(Encoding.UTF8.GetString(_valueBytes));
            }
            set
            {
                // A null resource, or one with a null Value, passes null to GetBytes, which throws
                // ArgumentNullException.
                _valueBytes = Encoding.UTF8.GetBytes(value?.Value);
            }
        }


        /// <summary>
        /// The value of the resource item - a <see cref="VectorGraphicsResource"/>
        /// </summary>
        public override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                // Any other type throws InvalidCastException.
                ResourceValue = (VectorGraphicsResource)value;
            }
        }

        /// <summary>
        /// String describing the type of object - VectorGraphicsResource
        /// </summary>
        public override string ResourceTypeString
        {
            get
            {
                return ResourceTypeStringConst;
            }
        }
    }
}
