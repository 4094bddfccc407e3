/*
 * Base for receipt items: transaction lines and the start and end markers around them.
 */
using System;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public abstract class TransactionItemViewModel: ViewModelBase
    {
        internal long LineId { get; private set; }

        internal DateTime Timestamp { get; private set; }
        /// <summary>
        /// Equal when LineId and concrete type match, so a line and its markers sharing a LineId
        /// stay distinct, while a reloaded item equals the one already shown.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TransactionItemViewModel;
            return other != null
                && LineId == other.LineId
                && GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            return (7+LineId.GetHashCode()) * 13 + GetType().GetHashCode();
        }

        internal TransactionItemViewModel(DateTime timestamp, long lineId)
        {
            LineId = lineId;
            Timestamp = timestamp;
        }
    }
}
