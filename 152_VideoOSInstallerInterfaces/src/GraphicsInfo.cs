namespace VideoOS.Installer.Interfaces
{
    using System.Drawing;

    /// <summary>
    /// Holds graphical info to be used for the installation.
    /// </summary>
    public class GraphicsInfo
    {
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
    }
}
