using System;
using System.Runtime.Serialization;

namespace VideoOS.Licensing
{
	/// <summary>
	/// Exception which is thrown when something unlicensed has been attempted
	/// </summary>
	[Serializable]
	public class LicenseException : Exception, ISerializable
	{
		/// <summary>
		/// Set only by constructors; left at the enum default value when a feature code or no code
		/// is given.
		/// </summary>
		readonly LicenseErrorNumber errorNumber;
		/// <summary>
		/// Not readonly, because the settable FeatureErrorNumber property writes it.
		/// </summary>
		FeatureError featureErrorNumber;

		/// <summary>
		/// Gets a numeric license error code.
		/// </summary>
		/// <value>See <see cref="LicenseErrorNumber"/>.</value>
		public int ErrorNumber
		{
			get { return (int)errorNumber; }
		}

		/// <summary>
		/// Gets a numeric feature error code.
		/// </summary>
		/// <value>See <see cref="FeatureError"/>.</value>
		public int FeatureErrorNumber
		{
			get { return (int)featureErrorNumber; }
			// Any int is cast without a range check, so values outside the defined FeatureError
			// members are kept as they are.
			set { featureErrorNumber = (FeatureError)value; }
		}

		/// <summary>
		/// Constructor for exception.
		/// </summary>
		public LicenseException()
		{
		}

		/// <summary>
		/// Constructor for exception where a general description is given in the argument message.
		/// </summary>
		/// <param name="message">Informative description of the error.</param>
		public LicenseException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor for exception with an inner exception.
		/// </summary>
		/// <param name="message">The error message</param>
		/// <param name="inner">Inner exception object</param>
		public LicenseException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor for exception with a <see cref="FeatureError"/> as error code.
		/// </summary>
		/// <param name="message">Informative description of the error.</param>
		/// <param name="errorNumber">See <see cref="FeatureError"/>.</param>
		public LicenseException(string message, FeatureError errorNumber)
			: base(message)
		{
			// Only the feature code is set here; the licence code stays at its default.
			featureErrorNumber = errorNumber;
		}

		/// <summary>
		/// Constructor for exception with a <see cref="FeatureError"/> as error code and an inner exception.
		/// </summary>
		/// <param name="message">Informative description of the error.</param>
		/// <param name="errorNumber">See <see cref="FeatureError"/>.</param>
		/// <param name="inner">Inner exception object</param>
		public LicenseException(string message, FeatureError errorNumber, Exception inner)
			: base(message, inner)
		{
			featureErrorNumber = errorNumber;
		}

		/// <summary>
		/// Constructor for exception with a <see cref="LicenseErrorNumber"/> as error code.
		/// </summary>
		/// <param name="message">Informative description of the error.</param>
		/// <param name="errorNumber">See <see cref="LicenseErrorNumber"/>.</param>
		public LicenseException(string message, LicenseErrorNumber errorNumber)
			:base(message)
		{
			// Only the licence code is set here; the feature code stays at its default.
			this.errorNumber = errorNumber;
		}

		/// <summary>
		/// Constructor for exception with a <see cref="LicenseErrorNumber"/> as error code and an inner exception.
		/// </summary>
		/// <param name="message">Informative description of the error.</param>
		/// <param name="errorNumber">See <see cref="LicenseErrorNumber"/>.</param>
		/// <param name="inner">Inner exception object</param>
		public LicenseException(string message, LicenseErrorNumber errorNumber, Exception inner)
			: base(message, inner)
		{
			this.errorNumber = errorNumber;
		}

		/// <summary>
		/// Serialization constructor for exception.
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context</param>
		protected LicenseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Both codes are always read, so a stream that lacks either key cannot be
			// deserialized.
			errorNumber = (LicenseErrorNumber)info.GetInt32("ErrorNumber");
			featureErrorNumber = (FeatureError)info.GetInt32("FeatureErrorNumber");
		}

		/// <summary>
		/// Serializing the exception.
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// The key names must match those read in the serialization constructor, or
			// deserialization fails.
			info.AddValue("ErrorNumber", ErrorNumber);
			info.AddValue("FeatureErrorNumber", FeatureErrorNumber);
			// Base data is added after the codes; the order of keys does not matter for lookup.
			base.GetObjectData(info, context);
		}
	}
}
