using System;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
	/// <summary>
	/// Thrown when a deserialization of an object based on the discriminator field fails
	/// </summary>
	public class InvalidDiscriminatorException : InvalidOperationException
	{
		/// <summary>
		/// Creates a new instance of the exception class
		/// </summary>
		/// <param name="message">The exception message</param>
		public InvalidDiscriminatorException(string message) : base(message) { }
	}

	/// <summary>
	/// Overrides <see cref="JsonInheritanceConverter"/> in order to allow customization of the exception being thrown
	/// </summary>
	public class CustomizableJsonInheritanceConverter : JsonInheritanceConverter
	{
		/// <summary>
		/// Used only when the incoming JSON has no discriminator value.
		/// </summary>
		private readonly string _defaultDiscriminatorValue;

		/// <summary>
		/// Constructs a new JsonInheritanceConverter using the <see cref="JsonInheritanceAttribute"/> to determine the correct type
		/// </summary>
		/// <param name="discriminator">the name of the JSON property to use as discriminator</param>
		/// <param name="defaultDiscriminatorValue">Optional parameter for a default value</param>
		public CustomizableJsonInheritanceConverter(string discriminator, string defaultDiscriminatorValue = null) : base(discriminator)
		{
			_defaultDiscriminatorValue = defaultDiscriminatorValue;
		}

		/// <summary>
		/// Constructs a new JsonInheritanceConverter using the <see cref="JsonInheritanceAttribute"/> to determine the correct type
		/// </summary>
		/// <param name="discriminator">the name of the JSON property to use as discriminator</param>
		public CustomizableJsonInheritanceConverter(string discriminator) : this(discriminator, string.Empty)
		{
		}

		/// <inheritdoc />
		public override string GetDiscriminatorValue(Type type)
		{
			// Types without JsonInheritanceAttribute are written with their full type name as the
			// discriminator.
			foreach (var attribute in type.GetCustomAttributes(typeof(JsonInheritanceAttribute), true))
			{
				if (attribute is JsonInheritanceAttribute jsonInheritanceAttribute && jsonInheritanceAttribute.Type == type)
					return jsonInheritanceAttribute.Key;
			}

			return type.FullName;
		}

		/// <inheritdoc />
		protected override Type GetDiscriminatorType(JObject jObject, Type objectType, string discriminatorValue)
		{
			try
			{
				// Null is replaced by the default, but an empty discriminator from the JSON is
				// passed on as is.
				return base.GetDiscriminatorType(jObject, objectType, discriminatorValue ?? _defaultDiscriminatorValue);
			}
			// This only handles the case where we can't find the type.
			// There can still be errors when we cast to the wrong type, which will be general ArgumentException.
			catch (InvalidOperationException e)
			{
				// Wrapped so callers can tell an unknown discriminator apart from other
				// InvalidOperationExceptions. It is not an ArgumentException, so
				// ExceptionToStatusMiddleware will not map it to 400.
				throw new InvalidDiscriminatorException(e.Message);
			}
		}
	}
}
