/*
 * Holds the front-page content of a configuration report: a list of titled text sections and an
 * optional image path. The Image getter loads the picture lazily from that path. When no path is
 * set, it takes the logo from OemResources instead, and it caches whichever image it gets.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Common.Controls.Reporting
{
    public class FrontPageSection
    {
        public string Title { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to recreate the sections when
        /// settings are loaded.
        /// </summary>
        public FrontPageSection()
        {
        }

        public FrontPageSection(string title, string text)
        {
            Title = title;
            Text = text;
        }
    }

    public class FrontPageSettings
    {
        private Image _image;

        public Collection<FrontPageSection> Sections { get; set; }

        public string ImageLocation { get; set; }

        /// <summary>
        /// This property is kept out of the XML; only ImageLocation is persisted, and the image is
        /// rebuilt from it on first access.
        /// </summary>
        [XmlIgnore]
        public Image Image {
            get {
                // Once an image is cached, a later change to ImageLocation does not reload it.
                if (_image == null) {
                    if (!String.IsNullOrEmpty(ImageLocation)) {
                        // A missing, unreadable or non-image file leaves _image null. The getter
                        // then returns null and tries the load again on the next access.
                        try {
                            _image = Image.FromFile(ImageLocation);
                        } catch (OutOfMemoryException) {
                            
                        } catch (FileNotFoundException) {
                            
                        } catch (ArgumentException) {
                            
                        }
                    } else {
                        _image = OemResources.Instance.Manager.ConfigReportFrontPageLogo;
                    }
                }
                return _image;
            }
        }
    }
}
