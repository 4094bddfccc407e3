/*
 * Picks the text for the evidence lock's process dialog from a two-value binding: first the
 * operation, then its ProcessResult once one exists. Without a result, the operation alone selects
 * an in-progress text. With a result, the result type and the operation together select one of
 * twelve outcome texts. ProvideValue hands back the instance itself so XAML can use it inline as a
 * markup extension, and only the one-way conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.Components.EvidenceLock;
using VideoOS.RemoteClient.Application.UI.EvidenceLock.resources;

namespace VideoOS.RemoteClient.Application.UI.EvidenceLock
{
    /// <summary>
    /// Gives the message of the evidence lock's process dialog from its operation and its result: the running
    /// text while the result is null, else the text of the operation's outcome.
    /// </summary>
    public class ProcessDialogMessageConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input shape, such as a missing value or a first value that is not an
            // OperationType, gives Binding.DoNothing, which leaves the target's current text in
            // place instead of blanking it.
            if (values.Length != 2 || !(values[0] is OperationType operation))
            {
                return Binding.DoNothing;
            }

            // Anything in the second slot that is not a ProcessResult counts as still running, not
            // only null.
            if (!(values[1] is ProcessResult processResult))
            {
                switch (operation)
                {
                    case OperationType.Create:
                        return Strings.CreatingMessage;
                    case OperationType.Update:
                        return Strings.UpdatingMessage;
                    // Every operation other than Create and Update falls through to the deleting
                    // text.
                    default:
                        return Strings.DeletingMessage;
                }
            }

            switch (processResult.Result)
            {
                case ResultType.Success:
                    return operation == OperationType.Create ? Strings.CreateSuccess : operation == OperationType.Update ? Strings.UpdateSuccess : Strings.DeleteSuccess;
                case ResultType.Warning:
                    return operation == OperationType.Create ? Strings.CreateWarning : operation == OperationType.Update ? Strings.UpdateWarning : Strings.DeleteWarning;
                case ResultType.Timeout:
                    return operation == OperationType.Create ? Strings.CreateTimeout : operation == OperationType.Update ? Strings.UpdateTimeout : Strings.DeleteTimeout;
                // Any result other than Success, Warning or Timeout gets the operation's error
                // text, and the operation falls back to Delete in the same way as above.
                default:
                    return operation == OperationType.Create ? Strings.CreateError : operation == OperationType.Update ? Strings.UpdateError : Strings.DeleteError;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
