/*
 * Custom-paints one tab of an owner-drawn TabControl, taking the tab index, bounds and font from
 * DrawItem event arguments. Each call first repaints the strip to the right of the last tab with
 * the parent's background image or colour. It then fills the tab with its page's back colour,
 * draws the page image from the optional ImageList and centres the caption in the space left over.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Mobile.Utilities
{
    public class TabControlHelper
    {
        /// <summary>
        /// Drawing tab control
        /// </summary>
        public static void DrawTabControlTabs(TabControl tabControl, DrawItemEventArgs e, ImageList images)
        {
            // fill the first row next to the tabs - to overlap the match between the tabs and the images
            Rectangle r1 = tabControl.GetTabRect(tabControl.TabPages.Count - 1);
            // Strip from the right edge of the last tab to the control's right edge, raised 5
            // pixels and made 5 pixels taller so it also covers the seam above the tabs.
            RectangleF r2 = new RectangleF(r1.X + r1.Width, r1.Y - 5, tabControl.Width - (r1.X + r1.Width), r1.Height + 5);
            if (tabControl.Parent.BackgroundImage != null)
            {
                // Same strip shifted by the control's Left and Top into parent coordinates, so the
                // matching part of the parent's background image is copied behind it.
                RectangleF r3 = new RectangleF(r2.X + tabControl.Left, r2.Y + tabControl.Top, r2.Width, r2.Height);
                e.Graphics.DrawImage(tabControl.Parent.BackgroundImage, r2, r3, GraphicsUnit.Pixel);
            }
            else
            {
                using (Brush background = new SolidBrush(tabControl.Parent.BackColor))
                {
                    e.Graphics.FillRectangle(background, r2);
                }
            }

            // Get the item from the collection.
            TabPage tp = tabControl.TabPages[e.Index];

            Brush bBrush = new SolidBrush(tp.BackColor);
            Brush fBrush = new SolidBrush(tp.ForeColor);

            // Get the real bounds for the tab rectangle.
            string tabName = tp.Text;
            // Horizontal offset of the caption inside the tab; stays 0 when no image is drawn.
            int textHeight = 0;
            Rectangle tabBound = e.Bounds;

            // Fill tab background
            e.Graphics.FillRectangle(bBrush, tabBound);

            // Calculate place for image if it's used
            if (images != null)
            {
                Size imgSize = images.ImageSize;
                Image img = null;
                // ImageIndex wins over ImageKey; with neither set, or no image found, no image is
                // drawn.
                if (tp.ImageIndex > -1)
                {
                    img = images.Images[tp.ImageIndex];
                }
                else if (tp.ImageKey != "")
                {
                    img = images.Images[tp.ImageKey];
                }
                if (img != null)
                {
                    // Example: tab height 20 and image height 16 give (20-16)/2 = 2, so the image
                    // sits at X+4, Y+4.
                    Point imgLocation = new Point(tabBound.X + 2 + (tabBound.Height - imgSize.Height)/2,
                        tabBound.Y + 2 + (tabBound.Height - imgSize.Height)/2);
                    e.Graphics.DrawImage(img, new Rectangle(imgLocation, imgSize));
                    // A 16-pixel-wide image pushes the caption 20 pixels to the right.
                    textHeight = imgSize.Width + 4;
                }
            }

            // Draw string. Center the text.
            Rectangle textBound = new Rectangle(tabBound.X + textHeight, tabBound.Y + 3, tabBound.Width - textHeight, tabBound.Height - 3);
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            // Only horizontal centring is set, so the text starts at the top of textBound, 3
            // pixels below the tab's top.
            e.Graphics.DrawString(tabName, e.Font, fBrush, textBound, stringFormat);
            stringFormat.Dispose();
            
            bBrush.Dispose();
            fBrush.Dispose();
        }
    }
}
