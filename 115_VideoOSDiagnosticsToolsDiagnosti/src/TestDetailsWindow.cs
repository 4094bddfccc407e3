// The result page's details of a diagnostic test (its view was not in the tree): the test's name,
// description, result and details, bound to the test it is given as its DataContext.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MahApps.Metro.Controls;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    public class TestDetailsWindow : MetroWindow
    {
        public TestDetailsWindow()
        {
            Title = "Test details";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            var panel = new StackPanel { Margin = new Thickness(10), MaxWidth = 500 };
            foreach (var path in new[] { "Name", "Description", "Result", "Details" })
            {
                var text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(2) };
                text.SetBinding(TextBlock.TextProperty, new Binding(path));
                panel.Children.Add(text);
            }
            Content = panel;
        }
    }
}
