/*
 * One-way WPF value converters used by the firmware update wizard views. They turn a bool into
 * Visible or Hidden and map overall and per-task statuses to localized progress text. They also
 * map pre-validation error codes to messages, a task status to one of three configurable objects,
 * and a list of warnings to one display string. Three of them have a private constructor and one
 * shared Instance; the bool and single-value converters have public constructors, which the
 * single-value one needs to hold its result properties. Every Convert throws on null input, and
 * every ConvertBack throws InvalidOperationException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View
{
    /// <summary>
    /// Uses Hidden rather than Collapsed, so a hidden element still takes up its layout space.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityHiddenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (!(value is bool))
            {
                throw new ArgumentException("Value is not bool");
            }

            // The parameter, when given, must be a string that bool.Parse accepts, such as True or
            // false; any other string throws FormatException, and a non-string throws
            // InvalidCastException. Example: value true with parameter True gives Hidden.
            bool invert = (parameter != null) && bool.Parse((string)parameter);

            return Invert((bool)value ? Visibility.Visible : Visibility.Hidden, invert);
        }

        /// <summary>
        /// Swaps Visible and Hidden when invert is set; Convert only ever passes those two values.
        /// </summary>
        static Visibility Invert(Visibility value, bool invert)
        {
            if (invert)
            {
                return value == Visibility.Hidden ? Visibility.Visible : Visibility.Hidden;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }

    [ValueConversion(typeof(FirmwareUpdateOperation), typeof(string))]
    public class OperationStatusToStringConverter : IValueConverter
    {
        private OperationStatusToStringConverter()
        {
        }

        /// <summary>
        /// Shared instance: the private constructor stops other instances being made, and the
        /// converter keeps no state.
        /// </summary>
        public static IValueConverter Instance { get; } = new OperationStatusToStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var result = string.Empty;

            // Dispatches on the runtime type, either the overall update status or a single task
            // status; a value of any other type matches neither case and yields an empty string.
            switch (value)
            {
                case FirmwareUpdateStatus status:
                    switch (status)
                    {
                        case FirmwareUpdateStatus.Running:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusExecuting;
                            break;
                        // Every terminal state, whether success, success with warnings, mixed or
                        // failure, shows the same finished header.
                        case FirmwareUpdateStatus.Ok:
                        case FirmwareUpdateStatus.OkWithWarnings:
                        case FirmwareUpdateStatus.Mixed:
                        case FirmwareUpdateStatus.Error:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_PageHeader_OperationsFinished;
                            break;
                        // A value outside the listed members, such as an integer cast to the enum,
                        // throws instead of showing blank text.
                        default:
                            throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    break;

                case FirmwareUpdateTaskStatus taskStatus:
                    switch (taskStatus)
                    {
                        case FirmwareUpdateTaskStatus.Pending:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusPending;
                            break;
                        // The task state while updating shows the same executing text as the
                        // overall Running state.
                        case FirmwareUpdateTaskStatus.UpdatingFirmware:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusExecuting;
                            break;
                        case FirmwareUpdateTaskStatus.DoneOk:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusDone;
                            break;
                        case FirmwareUpdateTaskStatus.DoneWithWarnings:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusOk_With_Warnings;
                            break;
                        case FirmwareUpdateTaskStatus.DoneFailed:
                            result = WizardFirmwareUpdateResource.Page_FirmwareProgress_StatusFailed;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(value));
                    }

                    break;                
            }           

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }

    [ValueConversion(typeof(PreValidationFirmwareErrorCode), typeof(string))]
    public class PreValidationErrorToStringValueConverter : IValueConverter
    {
        private PreValidationErrorToStringValueConverter()
        {
        }

        public static IValueConverter Instance { get; } = new PreValidationErrorToStringValueConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Unboxing to the enum throws InvalidCastException for a value of another type.
            switch ((PreValidationFirmwareErrorCode)value)
            {
                // Both not-found codes map to the same message.
                case PreValidationFirmwareErrorCode.SourceRecordingServerNotFound:
                case PreValidationFirmwareErrorCode.SelectedHardwareNotFound:
                    return WizardFirmwareUpdateResource.Page_PreValidation_MsgMustRefresh;
                case PreValidationFirmwareErrorCode.NoHardwareToUpdateFirmware:
                    return WizardFirmwareUpdateResource.Page_PreValidation_MsgNoHardware;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }

    [ValueConversion(typeof(FirmwareUpdateTaskStatus), typeof(object))]
    public class StatusToSingleValueConverter : IValueConverter
    {
        /// <summary>
        /// The three results are set by whoever declares the converter; any left unset comes back
        /// as null.
        /// </summary>
        public object FailedResult { get; set; }

        public object WarningsResult { get; set; }

        public object DefaultResult { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Pending, UpdatingFirmware and DoneOk all fall to DefaultResult; only warnings and
            // failure get their own result.
            switch ((FirmwareUpdateTaskStatus)value)
            {
                case FirmwareUpdateTaskStatus.DoneWithWarnings:
                    return WarningsResult;
                case FirmwareUpdateTaskStatus.DoneFailed:
                    return FailedResult;
                default:
                    return DefaultResult;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }

    [ValueConversion(typeof(System.Collections.Generic.IEnumerable<string>), typeof(string))]
    public class WarningsToStringConverter : IValueConverter
    {
        private WarningsToStringConverter()
        {
        }

        public static IValueConverter Instance { get; } = new WarningsToStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            var result = string.Empty;
            var warnings = (System.Collections.Generic.IEnumerable<string>)value;

            // An empty list gives an empty string, and a single warning is returned unchanged,
            // line breaks included.
            if (warnings.Count() == 1)
            {
                result = warnings.First();
            }
            else if (warnings.Count() > 1)
            {
                // With several warnings, the line breaks inside each one become single spaces and
                // the warnings are joined by a blank line. Example: a first warning with a line
                // break between a and b, plus a second warning c, gives "a b", two newlines, then
                // "c".
                result = string.Join(Environment.NewLine + Environment.NewLine, warnings.Select(w => w.Replace("\n\n", " ").Replace("\r\n\r\n", " ").Replace("\r\n", " ").Replace("\n", " ")));
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("This is a one way converter.");
        }
    }
}
