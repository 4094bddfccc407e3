/*
 * Gives the installer a list of info panels, each an image with caption and text from localized
 * resources, and keeps those resources following the culture manager's current culture.
 */
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;

using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Common;
using VideoOS.Installer.Logging;
using VideoOS.Mobile.InstallerGraphics.Properties;

namespace VideoOS.Mobile.InstallerGraphics
{
    public class Graphics : IGraphicsProvider
    {

        public Graphics()
        {
            CultureManager.Instance.CultureChanged += new CultureChangedEventHandler(Instance_CultureChanged);
        }

        void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            // Later Resources reads, including those in GetGraphics, resolve to this culture.
            Resources.Culture = e.Culture;
        }
        
        public List<GraphicsInfo> GetGraphics()
        {
            try
            {
                List<GraphicsInfo> list = new List<GraphicsInfo>();
                list.Add(new GraphicsInfo { Image = Resources.MeltaLioWebClient_Lifestyle_240x160, Caption = Resources.Info5_Caption, Name = "Info5", Text = Resources.Info5_Text });
                return list;
            }
            catch (FileNotFoundException ex)
            {
                LogManager.Write(ex.Message, ex.StackTrace, TraceEventType.Critical);
                // Callers receive null, not an empty list, when a FileNotFoundException occurs, so
                // they must check for it.
                return null;
            }
        }
    }

}
