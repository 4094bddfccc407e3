/*
 * Asks the user to confirm deleting a list of named items, with a WinForms variant and a WPF
 * variant that share one message builder. Both show a Yes/No box titled with the deletion
 * confirmation resource.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;
using Environment = System.Environment;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Investigations
{
    static class DeletionHelper
    {
        /// <param name="items">Collection of item user interface name which will be deleted</param>
        public static DialogResult ConfirmDeletion(IEnumerable<string> items)
        {
            return MessageBox.Show(PrepareMessage(items), Resources.CommonString_DeletionConfirmation,
                MessageBoxButtons.YesNo);
        }

        /// <summary>
        ///     For wpf confirmation dialog.
        /// </summary>
        /// <param name="items">Collection of item user interface name which will be deleted</param>
        public static System.Windows.MessageBoxResult ConfirmDeletionWpfMessage(this IEnumerable<string> items)
        {
            // An extension method, so callers can write items.ConfirmDeletionWpfMessage().
            return System.Windows.MessageBox.Show(PrepareMessage(items), Resources.CommonString_DeletionConfirmation,
                System.Windows.MessageBoxButton.YesNo);
        }

        /// <summary>
        /// Produces the header, a blank line, one item per line, a blank line and then the
        /// confirmation question. With no items, the header is followed by two blank lines and the
        /// question.
        /// </summary>
        private static string PrepareMessage(IEnumerable<string> items)
        {
            var builder = new StringBuilder()
                .AppendLine(Resources.ExportsUserControl_DeleteItems_FollowingItemsWillBeDeleted);
            foreach (var item in items)
            {
                builder.Append(Environment.NewLine);
                builder.Append(item);
            }
            // AppendLine of a newline adds two line breaks, which ends the last item and leaves
            // one blank line before the question.
            builder.AppendLine(Environment.NewLine);
            builder.Append(Resources.ExportsUserControl_DeleteItems_ConfirmationMessage);
            return builder.ToString();
        }
    }
}
