/*
 * Declares what a search mode of the thumbnail sequence preview offers its callers: a sequence
 * retriever set up for an index range, the selected cameras, and list-mode items for a split
 * button. It also covers navigation and start times, scope and database-boundary checks,
 * restarting the search, and saving or restoring its state through SequencePreviewState. Two
 * events tell subscribers when the start or end of the database is reached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.CustomScopes.PastFutureScope;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.UI.Common.IoC.DoNotUse;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using Size = System.Drawing.Size;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// Implemented by <see cref="SmartSearchViewModel"/>.
    /// </summary>
    public interface ISearchMode
    {
        SequenceRetriever SequenceRetriever { get; }

        ObservableCollection<SelectedCamera> SelectedCameras { get; }

        bool InfoGridVisible { get; set; }

        string InfoGridText { get; set; }

        void Suspend();

        SplitButtonItem SelectedListModeItem { get; set; }

        List<SplitButtonItem> ListModeItems { get; set; }

        void SetListMode(int index);

        /// <summary>
        /// The bool result lets callers act on the outcome of setting up the retriever for the
        /// given begin and end indexes.
        /// </summary>
        bool InitializeSequenceRetriever(int beginIndex, int endIndex);

        DateTime NavigateTime { get; set; }

        DateTime StartTime { get; set; }

        void RestartSearch(bool restartNow, bool isNavigateSearch);

        ReadOnlyCollection<Guid> GetSelectedCameraIds();

        DateTime GetCenterTimeInUtc();

        /// <summary>
        /// The nullable scopeBegin lets a caller pass null when it has no scope start to give.
        /// </summary>
        DateTime GetCenterTimeInUtc(DateTime? scopeBegin);

        Guid Id { get; }

        /// <summary>
        /// Both events are plain EventHandler, so they carry no data, and subscribers learn nothing
        /// from the arguments.
        /// </summary>
        event EventHandler StartOfDatabaseReached;

        event EventHandler EndOfDatabaseReached;

        void ApplyState(SequencePreviewState state);

        /// <summary>
        /// Because state is passed by ref, an implementer may fill in the caller's instance or
        /// replace it with a new one.
        /// </summary>
        void GetState(ref SequencePreviewState state);

        string GetCameraName(Guid cameraId);

        void UpdateNavigateTime(DateTime time);

        bool IsStartOfDatabase();

        bool IsEndOfDatabase();

        bool TimeWithinScope(DateTime time);

        /// <summary>
        /// Paired with TimeWithinScope, so a caller can test a time first and widen the scope only
        /// when the time falls outside it.
        /// </summary>
        void ExpandScopeToInclude(DateTime time);

        /// <summary>
        /// Dispose is declared here rather than inherited from IDisposable, so an ISearchMode can't
        /// be used directly in a using statement.
        /// </summary>
        void Dispose();
    }
}
