/*
 * Declares what a sequence search type supplies: list-mode items, commands for hovering over an
 * item and for user dragging, a sequence retriever, suspension, disposal, and state exchange
 * through SequencePreviewState.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels
{
    /// <summary>
    /// Implemented by <see cref="for"/>.
    /// </summary>
    public interface ISequenceSearchType
    {
        List<SplitButtonItem> ListModeItems { get; }

        Guid Id { get; }

        void ApplyState(SequencePreviewState state);

        void GetState(ref SequencePreviewState state);

        void Dispose();

        ICommand MouseOverItemCommand { get; }

        ICommand IsUserDraggingCommand { get; }

        VideoOS.UI.Common.Data.SequenceRetriever.SequenceRetriever SequenceRetriever { get; }

        /// <summary>
        /// Unlike ISearchMode's version, this one also takes the scope's begin and end times, so
        /// callers pass the time window along with the index range.
        /// </summary>
        bool InitializeSequenceRetriever(int beginIndex, int endIndex, DateTime scopeBegin, DateTime scopeEnd);

        void Suspend();
    }
}
