/*
 * Holds one shared CultureManager that re-raises culture changes: Language_CultureChanged can be
 * hooked to any source of CultureChangedEventArgs and forwards the culture to CultureChanged
 * subscribers, with the manager as sender.
 */
using System;
using System.Globalization;
using System.Threading;

namespace VideoOS.Installer.Common
{
    public class CultureChangedEventArgs : EventArgs
    {
        public CultureInfo Culture { get; set; }

        public CultureChangedEventArgs(CultureInfo culture)
        {
            Culture = culture;
        }
    }

    public class CultureManager
    {
        private static CultureManager _instance = new CultureManager();

        public event CultureChangedEventHandler CultureChanged;

        public static CultureManager Instance
        {
            get { return _instance; }
        }

        public CultureInfo CurrentCulture
        {
            // Reads the calling thread's UI culture, so the result depends on which thread asks.
            get { return Thread.CurrentThread.CurrentUICulture; }
        }

        public void Language_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            if (CultureChanged != null)
            {
                CultureChanged(this, new CultureChangedEventArgs(e.Culture));
            }
        }
    }
}
