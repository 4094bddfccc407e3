/*
 * Wraps one ExtendedTransactionLine for display in search results. Most fields pass straight
 * through, and the source id is resolved to a display name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Common;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels
{
    internal class TransactLineViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped line is never modified; each property reads it when accessed.
        /// </summary>
        private readonly ExtendedTransactionLine _line;
        private readonly ITransactSourceItemManager _itemManager;

        public TransactLineViewModel(ITransactSourceItemManager itemManager, ExtendedTransactionLine line)
        {
            _itemManager = itemManager;
            _line = line;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Is called from XAML, but stupid CA cannot figure that out!?!")]
        public string Content
        {
            get { return _line.Content; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Is called from XAML, but stupid CA cannot figure that out!?!")]
        public string Source
        {
            get
            {
                // The lookup runs on every read. An id the item manager cannot resolve yields the
                // localized unknown-source text.
                var sourceItem = _itemManager.GetSourceItem(_line.Source);
                if (sourceItem != null)
                    return sourceItem.Name;
                return Strings.TransactWorkspaceView_UnknownSource;
            }
        }

        public Guid SourceId
        {
            get { return _line.Source; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Is called from XAML, but stupid CA cannot figure that out!?!")]
        public DateTime TransactionTimestamp
        {
            // The transaction time is converted to local time for display, while LineTimestamp
            // below is returned unconverted. ToLocalTime returns a value whose kind is already
            // Local unchanged.
            get { return _line.TransactionTimestamp.ToLocalTime(); }
        }

        public DateTime LineTimestamp
        {
            get { return _line.LineTimestamp; }
        }

        public IEnumerable<Guid> CameraIds
        {
            // Passed through as is; LineVideoViewModel checks it for null before resolving
            // cameras.
            get { return _line.CameraIds; }
        }

        public long TransactionId
        {
            get { return _line.TransactionId; }
        }

        public long LineId
        {
            get { return _line.LineId; }
        }
    }
}
