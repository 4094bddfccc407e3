using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Controls.General
{
    /// <summary>
    /// A rich text box that can print a range of its text into a rectangle of a printed page.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        /// <summary>
        /// Lays out the characters from charFrom to charTo in the rectangle (and draws them there
        /// unless only measuring), and returns the index of the first character that did not fit.
        /// </summary>
        public int FormatRange(bool measureOnly, PrintPageEventArgs e, int charFrom, int charTo, Rectangle rect)
        {
            if (charFrom >= charTo)
                return charTo;
            string text = Text.Substring(charFrom, charTo - charFrom);
            using (var format = new StringFormat(StringFormat.GenericTypographic) { Trimming = StringTrimming.Word })
            {
                int charsFitted, linesFilled;
                e.Graphics.MeasureString(text, Font, rect.Size, format, out charsFitted, out linesFilled);
                if (!measureOnly)
                    e.Graphics.DrawString(text.Substring(0, charsFitted), Font, Brushes.Black, rect, format);
                return charFrom + Math.Max(charsFitted, 1);
            }
        }
    }
}
