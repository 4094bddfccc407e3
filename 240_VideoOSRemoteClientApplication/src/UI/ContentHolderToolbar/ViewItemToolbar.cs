using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Content.ContentHolder;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    /// <summary>
    /// The toolbar over a WPF view item, as the WinForms content holder builds it: the toolbar view and the slide-up
    /// controls in a slide-up panel, or only the expander button while the toolbar is collapsed; the expander asks the
    /// content holder to expand it.
    /// </summary>
    public class ViewItemToolbar : Grid, IRehomeableOverlayElement
    {
        private readonly ContentHolderToolbarView _contentHolderToolbarView;
        private readonly SlideUpPanel _slideUpPanel = new SlideUpPanel();
        private readonly ToolbarExpanderControl _toolbarExpanderControl = new ToolbarExpanderControl();
        private bool _isCollapsed;

        public ViewItemToolbar(ContentHolderToolbarViewModel model)
        {
            _contentHolderToolbarView = new ContentHolderToolbarView { Model = model };
            _slideUpPanel.AddControl(_contentHolderToolbarView, false);
            _toolbarExpanderControl.HorizontalAlignment = HorizontalAlignment.Right;
            _toolbarExpanderControl.VerticalAlignment = VerticalAlignment.Bottom;
            _toolbarExpanderControl.Visibility = Visibility.Collapsed;
            _toolbarExpanderControl.ExpandRequested += (sender, e) => model.ContentHolder.SetIsToolbarCollapsed(false);
            Children.Add(_slideUpPanel);
            Children.Add(_toolbarExpanderControl);
        }

        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                _isCollapsed = value;
                _slideUpPanel.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                _toolbarExpanderControl.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void AddSlideUpControl(FrameworkElement frameworkElement)
        {
            _slideUpPanel.AddControl(frameworkElement, false);
        }

        public void RemoveSlideUpControl(FrameworkElement frameworkElement)
        {
            _slideUpPanel.RemoveControl(frameworkElement);
        }

        public void UpdateMoreMenuState()
        {
            _contentHolderToolbarView.UpdateMoreMenuState();
        }

        public void RefreshOverlayLayout()
        {
            _contentHolderToolbarView.RefreshToolbarLayout();
        }
    }
}
