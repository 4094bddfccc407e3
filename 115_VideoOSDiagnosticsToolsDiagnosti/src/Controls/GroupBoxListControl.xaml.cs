/*
 * Exposes three GridLength dependency properties, FirstColumnWidth, SecondColumnWidth and
 * ControlWidth, so a parent can size this control's columns and width through bindings or styles.
 * The CLR properties only wrap GetValue and SetValue, so every read and write goes through the
 * dependency property system.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Controls
{
    public partial class GroupBoxListControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is the default GridLength value and no
        /// change callback runs.
        /// </summary>
        public static readonly DependencyProperty FirstColumnWidthProperty =
            DependencyProperty.Register(nameof(FirstColumnWidth), typeof(GridLength), typeof(GroupBoxListControl));

        public static readonly DependencyProperty SecondColumnWidthProperty =
            DependencyProperty.Register(nameof(SecondColumnWidth), typeof(GridLength), typeof(GroupBoxListControl));

        /// <summary>
        /// Uses a string literal instead of nameof, so it must stay equal to the ControlWidth
        /// property name.
        /// </summary>
        public static readonly DependencyProperty ControlWidthProperty =
            DependencyProperty.Register("ControlWidth", typeof(GridLength), typeof(GroupBoxListControl));

        public GroupBoxListControl()
        {
            InitializeComponent();
        }

        public GridLength FirstColumnWidth
        {
            get { return (GridLength)GetValue(FirstColumnWidthProperty); }
            set { SetValue(FirstColumnWidthProperty, value); }
        }

        public GridLength SecondColumnWidth
        {
            get { return (GridLength)GetValue(SecondColumnWidthProperty); }
            set { SetValue(SecondColumnWidthProperty, value); }
        }

        public GridLength ControlWidth
        {
            get { return (GridLength)GetValue(ControlWidthProperty); }
            set { SetValue(ControlWidthProperty, value); }
        }
    }
}
