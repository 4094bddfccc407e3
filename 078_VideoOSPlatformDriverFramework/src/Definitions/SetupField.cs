using System;
using System.Collections.Generic;

namespace VideoOS.Platform.DriverFramework.Definitions
{
	/// <summary>
	/// Boolean setup field (checkbox in UI) 
	/// </summary>
	public sealed class BoolSetupField : BaseSetupField<bool>
	{
		/// <summary/>
		public BoolSetupField()
		{
		}
	}

	/// <summary>
	/// Double setup field (parameter that can have any number as value)
	/// </summary>
	public sealed class DoubleSetupField : BaseValueSetupField<double>
	{
		/// <summary/>
		public DoubleSetupField()
		{
		}
	}

	/// <summary>
	/// Enum setup field (parameter that can have value from the EnumList)
	/// </summary>
	public sealed class EnumSetupField : BaseSetupField<string>
	{
		/// <summary>
		/// Select enum value from this list of strings
		/// </summary>
		public ICollection<StringSetupField> EnumList { get; set; }

		/// <summary/>
		public EnumSetupField()
		{
		}
	}

	/// <summary>
	/// Base class for numeric setup fields
	/// </summary>
	public abstract class BaseValueSetupField<T> : BaseSetupField<T>
	{
		/// <summary>
		/// Minimum value of the value being set
		/// </summary>
		public T MinValue { get; set; }

		/// <summary>
		/// Maximum value of the value being set
		/// </summary>
		public T MaxValue { get; set; }

		/// <summary>
		/// Resolution to use when increasing/decreasing values
		/// </summary>
		public T Resolution { get; set; }
	}

	/// <summary>
	/// Number setup field (parameter that can have any whole number as value)
	/// </summary>
	public sealed class NumberSetupField : BaseValueSetupField<long>
	{
		/// <summary/>
		public NumberSetupField()
		{
			// A step of 1 matches the whole-number values of this field; DoubleSetupField gets no
			// default, so its Resolution stays 0 unless set.
			Resolution = 1;
		}
	}

	/// <summary>
	/// Base class for setup fields 
	/// (parameters that are sent back and forth between clients and the driver. e.g. UserName, ConnectionUri)
	/// </summary>
	public abstract class BaseSetupField<T> : ISetupField
	{
		/// <summary>
		/// Identifier of the setup field
		/// </summary>
		public string Key { get; set; }

		/// <summary>
		/// Display name of the setup field, either "DisplayName or DisplayNameReferenceId must be specified, if DisplayName is empty DisplayNameReferenceId will be used.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Identifier which is used to get display name from partner provided RESX, either "DisplayName or DisplayNameReferenceId must be specified, if DisplayName is empty DisplayNameReferenceId will be used."
		/// </summary>
		public Guid DisplayNameReferenceId { get; set; }

		/// <summary>
		/// Reference Id used by partners to reference their own localized strings
		/// </summary>
		public Guid ReferenceId { get; set; }

		/// <summary>
		/// Indicates if value is read-only in user interface, only admins can change the setting if they log in to the full client
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Default value of the setting when it is added to the configuration
		/// </summary>
		public T DefaultValue { get; set; }

        /// <summary>
        /// Default is True. Setting this to false, will hide the option in MeltaLio UI e.g Device Properties for Recording Server. 
        /// The reason for this, is that settings tends to end up in the UI but without a human understandable text.
        /// This just gives the ability to hide something, that must be there. With the known side-effects for the admin of not being able to edit certain settings.
        /// </summary>
        public bool IsVisible { get; set; } = true;
	}

	/// <summary>
	/// String setup field
	/// (parameter that can have any string as value)
	/// </summary>
	public sealed class StringSetupField : BaseSetupField<string>
	{
		/// <summary/>
		public StringSetupField()
		{
		}
	}
}
