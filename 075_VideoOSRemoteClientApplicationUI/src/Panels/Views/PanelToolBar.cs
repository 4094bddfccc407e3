using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for PanelToolBar.xaml
    /// </summary>
    [ContentProperty("CommandList")]
    public partial class PanelToolBar : UserControl
    {
        /// <summary>
        /// Command list property
        /// </summary>
        public static readonly DependencyProperty CommandListProperty = DependencyProperty.Register("CommandList", typeof(PanelToolBarCommandCollection), typeof(PanelToolBar));

        /// <summary>
        /// Toolboar constructor
        /// </summary>
        public PanelToolBar()
        {
            // The collection is created before InitializeComponent so that commands declared as
            // XAML content can be added to it; without it the content property would be null.
            CommandList = new PanelToolBarCommandCollection();

            InitializeComponent();
        }

        /// <summary>
        /// Contentproperty is used to register the commands as a part of a collection
        /// </summary>
        public PanelToolBarCommandCollection CommandList
        {
            get => (PanelToolBarCommandCollection)GetValue(CommandListProperty);

            // The setter is private, so callers fill the collection and never replace it.
            private set => SetValue(CommandListProperty, value);
        }

    }

    /// <summary>
    /// Panel toolbarcommand collection class
    /// </summary>
    public class PanelToolBarCommandCollection : FreezableCollection<PanelToolBarCommand>
    {
        /// <summary>
        /// Constructor for Panel toolbar command collection
        /// </summary>
        public PanelToolBarCommandCollection()
        {
        }
    }
}
