/*
 * Shows a single content element inside the _contentHolder control and exposes itself as the
 * component's control.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Interaction logic for ContentPropertiesControlWpfBase.xaml
    /// </summary>
    public partial class ContentPropertiesControlWpfBase : UserControl, IUIComponentControlBase
    {
        public bool UseDefaultDraggingCursors { get; set; }

        public ContentPropertiesControlWpfBase()
        {
            InitializeComponent();
        }

        public FrameworkElement Control
        {
            get { return this; }
        }

        public void SetContent(UIElement content, string automationId)
        {
            // Tags the element with the given automation id, then replaces any previous content.
            content.SetValue(AutomationProperties.AutomationIdProperty, automationId);
            _contentHolder.Content = content;
        }
    }
}
