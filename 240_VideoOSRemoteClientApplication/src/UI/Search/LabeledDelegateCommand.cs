using System;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// A <see cref="DelegateCommand"/> that carries its label (the search results' open-item command, whose label the
    /// result items show).
    /// </summary>
    public class LabeledDelegateCommand : DelegateCommand, ILabeledCommand
    {
        public LabeledDelegateCommand(string label, Action<object> execute)
            : base(execute)
        {
            Label = label;
        }

        public string Label { get; }
    }
}
