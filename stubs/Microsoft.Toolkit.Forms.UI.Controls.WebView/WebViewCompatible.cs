// Stand-in for Microsoft.Toolkit.Forms.UI.Controls.WebView (the Windows Forms web view of the Windows
// Community Toolkit). A plain control: no web engine is there, so no page is loaded or rendered. A
// navigation raises NavigationStarting, which the host may cancel, and then NavigationCompleted as
// failed (the page cannot be reached); the history holds the pages navigated to, so that Source,
// going back and forward follow the host's navigations.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;

namespace Microsoft.Toolkit.Forms.UI.Controls
{
    public class WebViewCompatible : Control
    {
        private readonly List<Uri> _history = new List<Uri>();
        private int _current = -1;

        public event EventHandler<WebViewControlNavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<WebViewControlNavigationCompletedEventArgs> NavigationCompleted;

        public Uri Source => _current < 0 ? null : _history[_current];

        public bool CanGoBack => _current > 0;

        public bool CanGoForward => _current < _history.Count - 1;

        public void Navigate(Uri source)
        {
            if (Start(source))
            {
                _history.RemoveRange(_current + 1, _history.Count - _current - 1);
                _history.Add(source);
                _current = _history.Count - 1;
                Complete(source);
            }
        }

        public void GoBack()
        {
            if (CanGoBack && Start(_history[_current - 1]))
            {
                _current--;
                Complete(Source);
            }
        }

        public void GoForward()
        {
            if (CanGoForward && Start(_history[_current + 1]))
            {
                _current++;
                Complete(Source);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            if (Source != null && Start(Source))
            {
                Complete(Source);
            }
        }

        private bool Start(Uri uri)
        {
            var e = new WebViewControlNavigationStartingEventArgs();
            NavigationStarting?.Invoke(this, e);
            return !e.Cancel;
        }

        private void Complete(Uri uri)
        {
            NavigationCompleted?.Invoke(this, new WebViewControlNavigationCompletedEventArgs(false, WebErrorStatus.CannotConnect));
        }
    }
}
