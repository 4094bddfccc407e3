/*
 * Stores an Image resource as a binary-serialized Bitmap in the inherited _valueBytes buffer. The
 * setter copies any Image into a new Bitmap before serializing. The getter deserializes through a
 * binder that only resolves the Bitmap type from a System.Drawing assembly. The untyped property
 * and the type string let OemResourceItemBase-level code handle this item generically.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace VideoOS.Utilities.OemResource
{
    public partial class OemResourceItemImage : OemResourceItemBase
    {
        public OemResourceItemImage()
        {
        }

        public OemResourceItemImage(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {
        }

        public Image ResourceValue
        {
            get
            {
                BinaryFormatter bf = new BinaryFormatter();
                // With this binder, any type name other than Bitmap in the serialized data stops
                // deserialization with a SerializationException.
                bf.Binder = new BitmapOnlyBinder();
                MemoryStream ms = new MemoryStream(_valueBytes);
                Bitmap image = (Bitmap)bf.Deserialize(ms);
                return image;
            }
            set
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                // Copying into a new Bitmap means the stored data is always a Bitmap, whatever
                // Image subclass was passed, which is what the getter's binder and cast expect.
                Bitmap image = new Bitmap(value);
                bf.Serialize(ms, image);
                _valueBytes = ms.ToArray();
            }
        }

        public override Object ResourceValueAsObject
        {
            get
            {
                return this.ResourceValue;
            }
            set
            {
                this.ResourceValue = (Image)value;
            }
        }

        public override String ResourceTypeString
        {
            get
            {
                return (typeof(Image).ToString());
            }
        }

        private sealed class BitmapOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Both checks are ordinal: the type name must equal Bitmap's full name exactly,
                // and the assembly name must begin with System.Drawing. A null assembly name is
                // rejected.
                if (typeName == typeof(Bitmap).FullName && assemblyName != null && assemblyName.StartsWith("System.Drawing", StringComparison.Ordinal))
                    return typeof(Bitmap);
                throw new SerializationException(String.Format("Type {0} is not allowed in an image resource", typeName));
            }
        }
    }
}
