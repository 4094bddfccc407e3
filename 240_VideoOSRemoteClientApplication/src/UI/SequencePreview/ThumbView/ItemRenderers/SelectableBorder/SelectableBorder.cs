/*
 * Wraps whatever content markup gives this control in a SelectableBorderImpl. After base
 * initialization, the original content moves into a ContentPresenter set as the impl's thumb
 * content, and a Grid holding the impl becomes the new content.
 */
using System;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers.SelectableBorder
{
    internal class SelectableBorder : UserControl
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Grid grid = new Grid();

            ContentPresenter presenter = new ContentPresenter()
            {
                Content = base.Content
            };

            SelectableBorderImpl impl = new SelectableBorderImpl();
            impl.ThumbItemContent = presenter;
            grid.Children.Add(impl);
            base.Content = grid;
        }
    }
}
