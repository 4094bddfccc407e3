using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.UI.Dialogs
{
    /// <summary>
    /// A choice of the dialogs that pick access control elements: its name and whether it is checked.
    /// </summary>
    public class SelectionItem<T> : ViewModelBase
    {
        private bool _isSelected;

        public SelectionItem(T data, string name, bool isSelected)
        {
            Data = data;
            Name = name;
            _isSelected = isSelected;
        }

        public T Data { get; }

        public string Name { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }

    /// <summary>
    /// The choices of a pick dialog, sorted by name, checked where the caller had picked them.
    /// </summary>
    public class SelectionModel<T>
    {
        public SelectionModel(IEnumerable<T> choices, Func<T, string> name, Func<T, bool> isSelected)
        {
            Items = choices.Select(choice => new SelectionItem<T>(choice, name(choice), isSelected(choice)))
                .OrderBy(item => item.Name, StringComparer.CurrentCulture).ToList();
        }

        public List<SelectionItem<T>> Items { get; }

        public IEnumerable<T> SelectedItems => Items.Where(item => item.IsSelected).Select(item => item.Data).ToList();
    }

    /// <summary>
    /// The window of the pick dialogs: a list of check boxes with OK and Cancel.
    /// </summary>
    internal static class SelectionDialog
    {
        /// <summary>
        /// Shows the choices; true when the user pressed OK.
        /// </summary>
        public static bool Show<T>(string title, SelectionModel<T> model)
        {
            var list = new ListBox { ItemsSource = model.Items, Height = 300 };
            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(SelectionItem<T>.Name)));
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(SelectionItem<T>.IsSelected)));
            list.ItemTemplate = new DataTemplate { VisualTree = checkBox };

            var window = new Window { Title = title, Width = 400, SizeToContent = SizeToContent.Height, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = System.Windows.Application.Current?.MainWindow };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 80 };
            ok.Click += (sender, e) => window.DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80 };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } };
            window.Content = new StackPanel { Children = { list, buttons } };
            return window.ShowDialog() == true;
        }
    }
}
