using System.Windows.Forms;
using System.Drawing;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// Column whose cells reserve left padding equal to the image width, so text starts to the
    /// right of the image.
    /// </summary>
    public class TextAndImageColumn : DataGridViewTextBoxColumn
    {
        private Image imageValue;
        private Size imageSize;

        public TextAndImageColumn()
        {
            this.CellTemplate = new TextAndImageCell();
        }

        // Override the Clone method so that the Image property is copied.
        public override object Clone()
        {
            TextAndImageColumn c = base.Clone() as TextAndImageColumn;
            // Clone copies only base state, so the image and its size must be copied by hand or
            // cloned columns lose them.
            c.imageValue = this.imageValue;
            c.imageSize = this.imageSize;
            return c;
        }

        // By default, the Image property is null.
        public Image Image
        {
            get { return this.imageValue; }
            set
            {
                if (this.Image != value)
                {
                    this.imageValue = value;
                    // A null value reaches this line when the image was set before, so the size
                    // becomes empty.
                    this.imageSize = value != null ? value.Size : Size.Empty;
                    // Adjust the width of the cell for the new image.
                    if (this.InheritedStyle != null)
                    {
                        Padding newPadding = this.InheritedStyle.Padding;
                          // Left padding becomes the image width while the other sides keep the
                          // inherited values.
                          this.DefaultCellStyle.Padding = new Padding(this.imageSize.Width, newPadding.Top, newPadding.Right, newPadding.Bottom);
                      }
                }
            }
        }

        // Return the type of the internal cell template.
        private TextAndImageCell TextAndImageCellTemplate
        {
            get
            {
                return this.CellTemplate as TextAndImageCell;
            }
        }

        // A TextAndImageColumn needs to keep track of the size of the cell image.
        internal Size ImageSize
        {
            get { return this.imageSize; }
        }
    }
}
