/*
 * WPF value converters that turn move-wizard values into display text or caller-chosen objects.
 * Most are stateless singletons reached through Instance, with private constructors.
 * StatusToSingleValueConverter is instead created with its three result objects set as properties.
 * Every converter is one-way: ConvertBack throws, and Convert throws on a null value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware {
	[ValueConversion(typeof(string), typeof(string))]
	public class MultilineToSingleLineTextConverter : IValueConverter {
		public static IValueConverter Instance {
			get {
				return Singleton;
			}
		}
		private static readonly IValueConverter Singleton = new MultilineToSingleLineTextConverter();

		private MultilineToSingleLineTextConverter() {
		}

		/// <summary>
		/// Keeps only the first non-empty line. For example, "\r\nFirst\r\nSecond" becomes
		/// "\n\nFirst\n\nSecond", is trimmed to "First\n\nSecond" and is cut to "First". Only
		/// string is accepted as the target type.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			if (targetType == null) {
				throw new ArgumentNullException("targetType");
			}
			if (targetType != typeof(string)) {
				throw new ArgumentException("Type not supported", "targetType");
			}
			var text = (string) value;
			// Turning every \r into \n first lets \r\n, \n and \r line endings all be handled by
			// one search.
			text = text.Replace('\r', '\n').Trim('\n');
			int eol = text.IndexOf('\n');
			if (eol > -1) {
				text = text.Substring(0, eol);
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}


	[ValueConversion(typeof(PreValidationErrorCode), typeof(string))]
	public class ValidationErrorToStringValueConverter : IValueConverter {
		public static IValueConverter Instance {
			get {
				return Singleton;
			}
		}
		private static readonly IValueConverter Singleton = new ValidationErrorToStringValueConverter();

		private ValidationErrorToStringValueConverter() { }

		/// <summary>
		/// Both not-found codes share the refresh message. Any code not listed throws, and
		/// targetType is not checked.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			var code = (PreValidationErrorCode)value;
			switch (code) {
				case PreValidationErrorCode.SourceRecordingServerNotFound:
				case PreValidationErrorCode.SelectedHardwareNotFound:
					return View.Resources.Page_PreValidation_MsgMustRefresh;
				case PreValidationErrorCode.NoHardwareToMove:
					return View.Resources.Page_PreValidation_MsgNoHardware;
				case PreValidationErrorCode.NoDestinationRecordingServer:
					return View.Resources.Page_PreValidation_MsgNoRecorders;
			}
			throw new ArgumentOutOfRangeException("value");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}

	[ValueConversion(typeof(PreValidationErrorCode), typeof(string))]
	public class NetworkErrorExceptionToStringValueConverter : IValueConverter {
		public static IValueConverter Instance {
			get {
				return Singleton;
			}
		}
		private static readonly IValueConverter Singleton = new NetworkErrorExceptionToStringValueConverter();

		private NetworkErrorExceptionToStringValueConverter() {
		}

		/// <summary>
		/// Only CannotConnectToRecordingServer has a message; every other code throws.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			var errorCode = (NetworkErrorCode)value;
			switch (errorCode) {
				case NetworkErrorCode.CannotConnectToRecordingServer:
					return View.Resources.Page_CheckEdgeJobs_RecordingServerConnectionError;
			}
			throw new ArgumentOutOfRangeException("value");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}

	/// <summary>
	/// The three result objects are set by whoever creates the converter and stay null if unset.
	/// Pending, MovingHardware, DoneOk and any other status fall to DefaultResult.
	/// </summary>
	[ValueConversion(typeof(MoveTaskStatus), typeof(object))]
	public class StatusToSingleValueConverter : IValueConverter {
		public object FailedResult { get; set; }
		public object WarningsResult { get; set; }
		public object DefaultResult { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			var status = (MoveTaskStatus) value;
			switch (status) {
				case MoveTaskStatus.DoneWithWarnings:
					return WarningsResult;
				case MoveTaskStatus.DoneFailed:
					return FailedResult;
				default:
					return DefaultResult;
					
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}

	[ValueConversion(typeof(MoveTaskStatus), typeof(string))]
	public class StatusToStringValueConverter : IValueConverter {
		public static IValueConverter Instance {
			get {
				return Singleton;
			}
		}
		private static readonly IValueConverter Singleton = new StatusToStringValueConverter();

		private StatusToStringValueConverter() {
		}

		/// <summary>
		/// Each listed status maps to a resource string; a value outside the listed statuses
		/// throws.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			var status = (MoveTaskStatus)value;
			string text;
			switch (status) {
				case MoveTaskStatus.Pending:
					text = View.Resources.Page_MoveProgress_Status_Pending;
					break;
				case MoveTaskStatus.MovingHardware:
					text = View.Resources.Page_MoveProgress_Status_Processing;
					break;
				case MoveTaskStatus.DoneOk:
					text = View.Resources.Page_MoveProgress_Status_Ok;
					break;
				case MoveTaskStatus.DoneWithWarnings:
					text = View.Resources.Page_MoveProgress_Status_Ok_With_Warnings;
					break;
				case MoveTaskStatus.DoneFailed:
					text = View.Resources.Page_MoveProgress_Status_Failed;
					break;
				default:
					throw new ArgumentOutOfRangeException("value");
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}

	[ValueConversion(typeof(System.Collections.Generic.IEnumerable<string>), typeof(string))]
	public class WarningsToStringConverter : IValueConverter {
		public static IValueConverter Instance {
			get {
				return Singleton;
			}
		}
		private static readonly IValueConverter Singleton = new WarningsToStringConverter();

		private WarningsToStringConverter() {
		}

		/// <summary>
		/// An empty sequence gives an empty string, and a single message is returned unchanged,
		/// line breaks kept. With several messages, each one is flattened to one line and they are
		/// joined by a blank line. For example, ["x\ny", "z"] becomes "x y", two newlines, then
		/// "z". The sequence is enumerated up to three times.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			var text = string.Empty;
			var messages = (System.Collections.Generic.IEnumerable<string>)value;
			if (messages.Count() == 1) {
				text = messages.First();
			}
			else if (messages.Count() > 1) {
				// The doubled breaks are replaced before the single ones so that each paragraph
				// gap turns into one space rather than two.
				text = string.Join(Environment.NewLine + Environment.NewLine, messages.Select(w => w
					.Replace("\n\n", " ")
					.Replace("\r\n\r\n", " ")
					.Replace("\r\n", " ")
					.Replace("\n", " ")));
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("This is a one way converter.");
		}
	}
}
