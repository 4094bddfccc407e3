/*
 * Stores an Icon resource as the bytes of its saved form in the inherited _valueBytes buffer. The
 * getter rebuilds an icon from those bytes and the setter saves an icon back into them. The
 * untyped property and the type string let OemResourceItemBase-level code handle this item without
 * knowing the type.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    public class OemResourceItemIcon : OemResourceItemBase
    {
        public OemResourceItemIcon()
        {
        }

        public OemResourceItemIcon(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {
        }

        public Icon ResourceValue
        {
            get
            {
                // Every read decodes a new Icon from the stored bytes, so each caller gets its own
                // instance, and changes to it are not written back until the setter runs.
                return new Icon(new MemoryStream(_valueBytes));
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                // Icon.Save writes the icon in icon-file format, which is the form the getter
                // reads back.
                value.Save(stream);
                _valueBytes = stream.ToArray();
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
                this.ResourceValue = (Icon)value;
            }
        }

        public override String ResourceTypeString
        {
            get
            {
                return (typeof(Icon).ToString());
            }
        }

    }
}
