/*
 * Hosts a side-panel view model for a workroom inside a ContentControl and disposes that view
 * model when the control is disposed. The view is chosen by a template selector looked up as a
 * resource.
 */
using System;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.Panels
{
    public class PanelManagerControl : UserControl, IDisposable
    {
        private bool _disposed;

        public PanelManagerControl([NotNull] ITabWorkroom workroom)
        {
            // The view model is placed as Content, so its view comes from the "TheViewLocator"
            // resource (075's SidePanelsView), and Dispose later finds it through this chain.
            var contentControl = new ContentControl { Content = new SidePanelsViewModel(workroom) };
            // A resource reference is resolved dynamically, so the selector is picked up once the
            // control sits in a tree where the key is defined.
            contentControl.SetResourceReference(ContentControl.ContentTemplateSelectorProperty, "TheViewLocator");
            Content = contentControl;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose(true) does work. If Content no longer holds a ContentControl
            // whose Content is a SidePanelsViewModel, nothing is disposed.
            if (!_disposed & disposing)
            {
                _disposed = true;
                if (Content is ContentControl cc)
                {
                    if (cc.Content is SidePanelsViewModel vm)
                    {
                        vm.Dispose();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
