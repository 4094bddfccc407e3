/*
 * Supplies the installer with four image-and-text entries read from the assembly's embedded
 * resources, with captions and texts in the installer's current language. The constructor
 * subscribes to the shared culture manager, so a culture change updates the resource culture that
 * later GetGraphics calls read from. Each call builds a new list, and a missing resource file is
 * logged and reported as null.
 */
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Common;
using VideoOS.Installer.Logging;


namespace VideoOS.Installer.GraphicsPlugin
{
    /// <summary>
    /// GraphicsProvider implementation of the IGraphicsProvider interface.
    /// </summary>
    public class GraphicsProvider : IGraphicsProvider
    {
        public GraphicsProvider()
        {
            // Subscribing at construction means any culture change that happens before GetGraphics
            // is called is already applied when the resources are read.
            CultureManager.Instance.CultureChanged += new CultureChangedEventHandler(OnCultureChanged);
        }

        private void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            // Resource properties read after this point use the new culture, but lists already
            // returned keep the text they were built with.
            Properties.Resources.Culture = e.Culture;
        }


        /// <summary>
        /// Gets the graphics with captions and texts shown by the installer.
        /// </summary>
        public List<GraphicsInfo> GetGraphics()
        {
            try
            {
                // The list is rebuilt on every call, so callers get text in the culture current at
                // that moment; Name stays a fixed literal in every language.
                List<GraphicsInfo> graphics = new List<GraphicsInfo>()
                {
                    new GraphicsInfo()
                    {
                        Image = Properties.Resources.FINAL_imagecarousel_264x160_airport,
                        Caption = Properties.Resources.Info1_Caption,
                        Name = "Info1",
                        Text = Properties.Resources.Info1_Text
                    },
                    new GraphicsInfo()
                    {
                        Image = Properties.Resources.FINAL_imagecarousel_264x160_school,
                        Caption = Properties.Resources.Info2_Caption,
                        Name = "Info2",
                        Text = Properties.Resources.Info2_Text
                    },
                    new GraphicsInfo()
                    {
                        Image = Properties.Resources.FINAL_imagecarousel_264x160_city,
                        Caption = Properties.Resources.Info3_Caption,
                        Name = "Info3",
                        Text = Properties.Resources.Info3_Text
                    },
                    new GraphicsInfo()
                    {
                        Image = Properties.Resources.FINAL_imagecarousel_264x160_guy_on_ledge,
                        Caption = Properties.Resources.Info4_Caption,
                        Name = "Info4",
                        Text = Properties.Resources.Info4_Text
                    }
                };

                return graphics;
            }
            catch (FileNotFoundException ex)
            {
                // Only FileNotFoundException is caught here; any other exception reaches the
                // caller.
                LogManager.Write(ex.Message, ex.StackTrace, TraceEventType.Critical);
                // Callers get null rather than an empty list, so they must check for it before
                // iterating.
                return null;
            }
        }
    }
}
