/*
 * Collects internal extension methods used with the VideoOS.Platform SDK. They read custom
 * attributes from types and assemblies, unwrap a single-exception AggregateException, expose a
 * task's wait handle, test string properties of an Item, and convert between short and bool. The
 * JSON helpers form one chain: ToJsonString on an Item or FQID, or on sequences of them, first
 * builds a JObject or JArray through the ToJObject and ToJArray overloads and then serializes it
 * with Json.NET, so every route gives the same shape. Other values go straight to
 * JObject.FromObject, JToken.FromObject or JsonConvert.
 */
namespace Calbevia.AxWrapper.Extensions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Threading;
	using System.Threading.Tasks;
	using VideoOS.Platform;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// Defines extension methods exclusive for SDK objects.
	/// </summary>
	internal static class InternalExtensions
	{
		/// <summary>
		/// Returns only the attributes that can be cast to T; inherit is passed through, so
		/// attributes declared on base types are included when it is true.
		/// </summary>
		public static IEnumerable<T> GetAttributes<T>( this Type t, bool inherit )
			where T : Attribute
		{
			return t.GetCustomAttributes( typeof( T ), inherit ).OfType<T>();
		}

		/// <summary>
		/// Returns null when the assembly has no T attribute; Attribute.GetCustomAttribute throws
		/// AmbiguousMatchException when more than one is applied, and the GetAttributes overload
		/// below handles that case.
		/// </summary>
		public static T GetAttribute<T>( this Assembly assembly )
			where T : Attribute
		{
			return Attribute.GetCustomAttribute( assembly, typeof( T ) ) as T;
		}

		public static IEnumerable<T> GetAttributes<T>( this Assembly assembly )
			where T : Attribute
		{
			return Attribute.GetCustomAttributes( assembly, typeof( T ) ).OfType<T>();
		}

		/// <summary>
		/// Unwraps only when there is exactly one inner exception; with zero or several inner
		/// exceptions, or a null argument, the argument itself is returned, so no failure is
		/// hidden.
		/// </summary>
		public static Exception GetSingleInnerOrAggregate( this AggregateException exception )
		{
			if( exception != null && exception.InnerExceptions.Count == 1 )
				return exception.InnerExceptions[ 0 ];
			return exception;
		}

		/// <summary>
		/// Returns IntPtr.Zero for a null task. DangerousGetHandle adds no reference, so the raw
		/// handle is usable only while the task's wait handle stays undisposed.
		/// </summary>
		public static IntPtr GetNativeWaitHandle( this Task task )
		{
			var waitHandle = task.GetWaitHandle();
			if( waitHandle != null )
				return waitHandle.SafeWaitHandle.DangerousGetHandle();
			return IntPtr.Zero;
		}

		/// <summary>
		/// Task exposes its wait handle only through its explicit IAsyncResult implementation,
		/// hence the cast; a null task yields null.
		/// </summary>
		public static WaitHandle GetWaitHandle( this Task task )
		{
			return task != null ? ( (IAsyncResult)task ).AsyncWaitHandle : null;
		}

		/// <summary>
		/// Gets a value indicating whether the value of a property in <paramref name="item"/> equals to a specified value.
		/// </summary>
		/// <param name="compareValue">A <see cref="string"/> value to compare.</param>
		/// <param name="comparison">One of the enumeration values that specifies the rules for the search.</param>
		/// <returns>Returns a value of <see langword="true"/> if the specified value equals to the value of the property; otherwise, <see langword="false"/>.</returns>
		public static bool IsPropertyEqual( this Item item, string propertyName, string compareValue, StringComparison comparison = StringComparison.OrdinalIgnoreCase )
		{
			string propertyValue;
			// A missing property yields false rather than an exception; compareValue must not be
			// null because Equals is called on it, while a null stored value just compares
			// unequal.
			if( item.Properties.TryGetValue( propertyName, out propertyValue ) )
				return compareValue.Equals( propertyValue, comparison );
			return false;
		}

		/// <summary>
		/// Determines whether a boolean property equals to "Yes" in <paramref name="item"/>.
		/// </summary>
		/// <returns>Returns a value of <see langword="true"/> if the property value equals to "Yes"; otherwise, <see langword="false"/>.</returns>
		public static bool IsPropertyEnabled( this Item item, string propertyName )
		{
			string propertyValue;
			// The match ignores case, so "yes" and "YES" both count as enabled; a missing property
			// or any other text, such as "No" or "1", gives false.
			if( item.Properties.TryGetValue( propertyName, out propertyValue ) )
				return "Yes".Equals( propertyValue, StringComparison.OrdinalIgnoreCase );
			return false;
		}

		#region SafeDispose Extension Methods
		public static void LoggedSafeDispose( this IDisposable target )
		{
			target.SafeDispose( Log.WriteDisposingException );
		}
		#endregion

		public static bool IsIPv6Address( this string value )
		{
			IPAddress address;
			if( IPAddress.TryParse( value, out address ) && address.AddressFamily == AddressFamily.InterNetworkV6 )
				return true;
			return false;
		}

		/// <summary>
		/// Each element goes through the Item-specific ToJObject, so the array holds the
		/// Name/FQID/Properties shape built below.
		/// </summary>
		public static JArray ToJArray( this IEnumerable<Item> items )
		{
			var jArray = new JArray();
			foreach( var item in items )
				jArray.Add( ToJObject( item ) );
			return jArray;
		}

		public static JArray ToJArray( this IEnumerable<FQID> fqids )
		{
			var jArray = new JArray();
			foreach( var fqid in fqids )
				jArray.Add( ToJObject( fqid ) );
			return jArray;
		}

		/// <summary>
		/// Starts from Json.NET's default serialization of the FQID and adds a "KindName" string
		/// only when GuidHelper.GetKindName returns non-null; a null FQID yields null.
		/// </summary>
		public static JObject ToJObject( this FQID fqid )
		{
			if( fqid == null )
				return null;
			var target = JObject.FromObject( fqid );
			var kindName = GuidHelper.GetKindName( fqid );
			if( kindName != null )
				target.Add( "KindName", kindName.ToString() );
			return target;
		}

		/// <summary>
		/// Builds a fixed three-member object instead of serializing the whole Item. This overload
		/// is chosen only when the compile-time type is Item; an Item typed as object goes to
		/// ToJObject(object) and gets Json.NET's default shape.
		/// </summary>
		public static JObject ToJObject( this Item item )
		{
			if( item == null )
				return null;

			return new JObject()
			{
				{ "Name", item.Name },
				{ "FQID", item.FQID.ToJObject() },
				{ "Properties", JToken.FromObject( item.Properties ) },
			};
		}

		/// <summary>
		/// Throws when the value serializes to something other than an object, such as a string or
		/// an array; the ToJToken overloads accept those.
		/// </summary>
		public static JObject ToJObject( this object value )
		{
			return JObject.FromObject( value );
		}

		public static JObject ToJObject( this object value, JsonSerializer jsonSerializer )
		{
			return JObject.FromObject( value, jsonSerializer );
		}

		public static JToken ToJToken( this object value )
		{
			return JToken.FromObject( value );
		}

		public static JToken ToJToken( this object value, JsonSerializer jsonSerializer )
		{
			return JToken.FromObject( value, jsonSerializer );
		}

		/// <summary>
		/// A null Item makes ToJObject return null, which serializes to the text "null".
		/// </summary>
		public static string ToJsonString( this Item item, Formatting formatting = Formatting.None )
		{
			return JsonConvert.SerializeObject( item.ToJObject(), formatting );
		}

		public static string ToJsonString( this IEnumerable<Item> items, Formatting formatting = Formatting.None )
		{
			return JsonConvert.SerializeObject( items.ToJArray(), formatting );
		}

		public static string ToJsonString( this FQID fqid, Formatting formatting = Formatting.None )
		{
			return JsonConvert.SerializeObject( fqid.ToJObject(), formatting );
		}

		public static string ToJsonString( this IEnumerable<FQID> fqids, Formatting formatting = Formatting.None )
		{
			return JsonConvert.SerializeObject( fqids.ToJArray(), formatting );
		}

		public static string ToJsonString( this object value )
		{
			return JsonConvert.SerializeObject( value );
		}

		public static string ToJsonString( this object value, Formatting formatting )
		{
			return JsonConvert.SerializeObject( value, formatting );
		}

		public static string ToJsonString( this object value, Formatting formatting, params JsonConverter[] converters )
		{
			return JsonConvert.SerializeObject( value, formatting, converters );
		}

		/// <summary>
		/// Any non-zero value, including negatives such as -1, maps to true, while ToShort maps
		/// back only to 1 or 0.
		/// </summary>
		public static bool ToBool( this short value )
		{
			return value != 0;
		}

		public static short ToShort( this bool value )
		{
			return (short)(value ? 1 : 0);
		}
	}
}
