/*
 * Builds a dialog view model from a caption, a message, a list of items and a button set. The
 * items become numbered pairs, and the button set decides which buttons are visible. Every command
 * except copy raises ClosingRequested with a result, and the dialog host gets that result back
 * unchanged through OnClosing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Common.MessageBoxWithList.ViewModels
{
    public interface IMessageBoxWithListViewModel
    {
        IList<MessageBoxWithListViewModel.IndexValue> IndexValueList { get; }
    }

    /// <summary>
    /// A message box with a numbered list of items under its message, shown by the dialog controller as a dialog.
    /// Yes, OK and Remove close it with true, No with false, Cancel with null beside Yes/No and with false otherwise.
    /// </summary>
    public class MessageBoxWithListViewModel : ViewModelBase, IDialogViewModel, IMessageBoxWithListViewModel
    {
        public class IndexValue
        {
            public int Index { get; set; }
            public string Value { get; set; }
        }

        private readonly WpfMessageBoxButton _buttons;

        public MessageBoxWithListViewModel(string caption, string message, IEnumerable<string> items, WpfMessageBoxButton buttons, WpfMessageBoxImage image)
        {
            Caption = caption;
            Message = message;
            Image = image;
            _buttons = buttons;
            // A null items argument gives an empty list, and numbering is 1-based: items "a", "b"
            // become (1, "a") and (2, "b").
            IndexValueList = (items ?? Enumerable.Empty<string>()).Select((item, i) => new IndexValue { Index = i + 1, Value = item }).ToList();

            YesCommand = new DelegateCommand(_ => Close(true));
            NoCommand = new DelegateCommand(_ => Close(false));
            OkCommand = new DelegateCommand(_ => Close(true));
            RemoveCommand = new DelegateCommand(_ => Close(true));
            // This reads the constructor parameter, which is the same value as _buttons:
            // YesNoCancel closes with null, while OKCancel or RemoveCancel close with false.
            CancelCommand = new DelegateCommand(_ => Close(buttons == WpfMessageBoxButton.YesNoCancel ? (bool?)null : false));
            // The copied text is the message, then one line per item, joined with CR LF. Each item
            // line is the index formatted through the MessageBoxWithListIndexText resource, a
            // space, and the value.
            CopyToClipboardCommand = new DelegateCommand(_ => Clipboard.SetText(string.Join("\r\n", new[] { Message }.Concat(IndexValueList.Select(item =>
                string.Format(CultureInfo.CurrentCulture, resources.Strings.MessageBoxWithListIndexText, item.Index) + " " + item.Value)))));
        }

        public string Caption { get; }
        public string Message { get; }
        public WpfMessageBoxImage Image { get; }
        public IList<IndexValue> IndexValueList { get; }

        /// <summary>
        /// Yes and No share one rule, so a button set never shows one without the other.
        /// </summary>
        public bool ShowYesButton => _buttons == WpfMessageBoxButton.YesNo || _buttons == WpfMessageBoxButton.YesNoCancel;
        public bool ShowNoButton => ShowYesButton;
        public bool ShowOkButton => _buttons == WpfMessageBoxButton.OK || _buttons == WpfMessageBoxButton.OKCancel;
        public bool ShowRemoveButton => _buttons == WpfMessageBoxButton.RemoveCancel;
        /// <summary>
        /// YesNo and OK have no Cancel button; only OKCancel, YesNoCancel and RemoveCancel show it.
        /// </summary>
        public bool ShowCancelButton => _buttons == WpfMessageBoxButton.OKCancel || _buttons == WpfMessageBoxButton.YesNoCancel || _buttons == WpfMessageBoxButton.RemoveCancel;

        public DelegateCommand YesCommand { get; }
        public DelegateCommand NoCommand { get; }
        public DelegateCommand OkCommand { get; }
        public DelegateCommand RemoveCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public DelegateCommand CopyToClipboardCommand { get; }

        /// <summary>
        /// Starting with an empty delegate lets Close raise the event without a null check, even
        /// when nothing has subscribed.
        /// </summary>
        public event ClosingDialogEventHandler ClosingRequested = delegate { };

        public void OnActivated(IWindowContext windowContext)
        {
        }

        /// <summary>
        /// This returns the requested result as it is and never sets e.Cancel, so this view model
        /// never vetoes a close.
        /// </summary>
        public bool? OnClosing(bool? dialogResult, CancelEventArgs e)
        {
            return dialogResult;
        }

        private void Close(bool? result)
        {
            ClosingRequested(this, new ClosingDialogEventArgs(result));
        }
    }
}
