// Stand-in for AxInterop.SHDocVw (the Windows Forms wrapper of Internet Explorer's browser ActiveX
// control). A plain control: Internet Explorer is not there, so no page is loaded or rendered. A
// navigation raises BeforeNavigate2, so that a host can cancel it as it would in the browser; no
// document ever completes (Document stays null, the ready state uninitialized, and DocumentComplete
// is not raised).
using System.ComponentModel;
using System.Windows.Forms;
using SHDocVw;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

        public AxHost.State OcxState { get; set; }

        public bool Offline { get; set; }

        public object Document => null;

        public tagREADYSTATE ReadyState => tagREADYSTATE.READYSTATE_UNINITIALIZED;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public virtual void Navigate(string uRL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            object url = uRL;
            Navigate2(ref url, ref flags, ref targetFrameName, ref postData, ref headers);
        }

        public virtual void Navigate2(ref object uRL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            BeforeNavigate2?.Invoke(this, new DWebBrowserEvents2_BeforeNavigate2Event(uRL, false));
        }

        public void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
        {
        }
    }

    public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);

    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

    public class DWebBrowserEvents2_BeforeNavigate2Event
    {
        public object uRL;
        public bool cancel;

        public DWebBrowserEvents2_BeforeNavigate2Event(object uRL, bool cancel)
        {
            this.uRL = uRL;
            this.cancel = cancel;
        }
    }

    public class DWebBrowserEvents2_DocumentCompleteEvent
    {
        public object uRL;
    }
}
