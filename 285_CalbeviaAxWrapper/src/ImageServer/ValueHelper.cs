/*
 * Parses and formats the plain values that the image server code exchanges. These are HTTP-style
 * "Key: value" header blocks, millisecond offsets from Constants.Epoch, optional integers and
 * booleans held as text, lowercase yes/no flags, and the boundary of a multipart/related content
 * type. The optional parsers map null, empty or whitespace text to null and pass any other text to
 * int.Parse or long.Parse, which throw on malformed input. XmlHelper relies on ParseYesNo and
 * ToYesNo for its yes/no elements and attributes.
 */
namespace Calbevia.AxWrapper.ImageServer
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class ValueHelper
	{
		static readonly string[] _LineSeparators = new string[] { "\r\n", "\n" };
		static readonly char[] _LineSeparatorChars = new char[] { '\r', '\n' };

		/// <summary>
		/// A later line overwrites an earlier one with the same key, and keys are compared
		/// case-sensitively. A line without ':' comes through with a null key, which the Dictionary
		/// indexer rejects with ArgumentNullException.
		/// </summary>
		public static Dictionary<string, string> BuildHttpStyleHeaderDictionary( string header )
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach( KeyValuePair<string, string> keyValuePair in EnumerateHttpStyleHeaders( header ) )
				dictionary[ keyValuePair.Key ] = keyValuePair.Value;
			return dictionary;
		}

		/// <summary>
		/// Walks the text line by line without splitting it. For "A: 1\r\nB: 2" the first pass
		/// finds CR at 4, splits at ':' (index 1) and yields ("A", "1"); the skip loop then steps
		/// over CR and LF to index 6, and the second pass runs to the end and yields ("B", "2").
		/// </summary>
		public static IEnumerable<KeyValuePair<string, string>> EnumerateHttpStyleHeaders( string header )
		{
			if( !string.IsNullOrWhiteSpace( header ) )
			{
				int headerLength = header.Length;
				int headerNextIndex = 0;
				while( headerNextIndex < headerLength )
				{
					int lineIndex = header.IndexOfAny( _LineSeparatorChars, headerNextIndex );
					if( lineIndex < 0 )
						lineIndex = headerLength;
					int lineLength = lineIndex - headerNextIndex;
					// The skip at the end of each pass consumes whole runs of CR and LF. A
					// zero-length line, which ends the enumeration, therefore occurs here only
					// when the text itself starts with CR or LF.
					if( lineLength == 0 )
						yield break;
					int separatorIndex = header.IndexOf( ':', headerNextIndex, lineLength );
					if( separatorIndex < 0 )
					{
						string value = header.Substring( headerNextIndex, lineLength ).Trim();
						yield return new KeyValuePair<string, string>( null, value );
					}
					else
					{
						// Only the first ':' splits the line, so "Range: 10:20" yields key "Range"
						// and value "10:20".
						string key = header.Substring( headerNextIndex, separatorIndex - headerNextIndex ).Trim();
						int valueIndex = separatorIndex + 1;
						while( valueIndex < lineIndex && _LineSeparatorChars.Contains( header[ valueIndex ] ) )
							++valueIndex;
						string value = header.Substring( valueIndex, lineIndex - valueIndex ).Trim();
						yield return new KeyValuePair<string, string>( key, value );
					}
					headerNextIndex = lineIndex + 1;
					while( headerNextIndex < headerLength && _LineSeparatorChars.Contains( header[ headerNextIndex ] ) )
						++headerNextIndex;
				}
			}
			yield break;
		}

		public static DateTime GetUtcDateTime( long millisecondsSinceEpoch )
		{
			// Milliseconds become ticks at 10,000 per millisecond, so 1,500 maps to 15,000,000
			// ticks, which is 1.5 seconds after Constants.Epoch.
			TimeSpan delta = TimeSpan.FromTicks( millisecondsSinceEpoch * TimeSpan.TicksPerMillisecond );
			return Constants.Epoch + delta;
		}

		public static DateTime GetLocalDateTime( long millisecondsSinceEpoch )
		{
			return GetUtcDateTime( millisecondsSinceEpoch ).ToLocalTime();
		}

		public static long GetMillisecondsSinceEpoch( DateTime value )
		{
			// ToUniversalTime treats a DateTime of Unspecified kind as local time. The tick
			// difference is divided with truncation toward zero, so 15,009,999 ticks gives 1,500
			// and sub-millisecond precision is dropped.
			TimeSpan delta = value.ToUniversalTime() - Constants.Epoch;
			return delta.Ticks / TimeSpan.TicksPerMillisecond;
		}

		public static bool? ParseOptionalBool( string value )
		{
			if( string.IsNullOrWhiteSpace( value ) )
				return null;
			// Any non-zero integer counts as true, for example "2" or "-1"; text such as "true"
			// makes int.Parse throw FormatException.
			return int.Parse( value ) != 0;
		}

		public static int? ParseOptionalInt32( string value )
		{
			if( string.IsNullOrWhiteSpace( value ) )
				return null;
			return int.Parse( value );
		}

		public static long? ParseOptionalInt64( string value )
		{
			if( string.IsNullOrWhiteSpace( value ) )
				return null;
			return long.Parse( value );
		}

		/// <summary>
		/// Only the exact lowercase strings match; "Yes", "NO" or "1" return null, as do null and
		/// whitespace.
		/// </summary>
		public static bool? ParseYesNo( string value )
		{
			if( !string.IsNullOrWhiteSpace( value ) )
			{
				if( value == "yes" )
					return true;
				if( value == "no" )
					return false;
			}
			return null;
		}

		/// <summary>
		/// Matches exactly as the overload above, but unmatched text falls back to defaultValue.
		/// </summary>
		public static bool ParseYesNo( string value, bool defaultValue )
		{
			if( !string.IsNullOrWhiteSpace( value ) )
			{
				if( value == "yes" )
					return true;
				if( value == "no" )
					return false;
			}
			return defaultValue;
		}

		public static string ToYesNo( bool value )
		{
			return value ? "yes" : "no";
		}

		public static string ToYesNo( bool? value )
		{
			return value.HasValue ? ToYesNo( value.Value ) : null;
		}

		/// <summary>
		/// Returns true whenever the media type before the first ';' is multipart/related, even if
		/// no boundary is found, so callers must still check boundary for null. A content type
		/// without ';', such as a bare "multipart/related", returns false.
		/// </summary>
		public static bool TryParseMultipartBoundary( string contentType, out string boundary )
		{
			boundary = null;
			if( !string.IsNullOrWhiteSpace( contentType ) )
			{
				int mediaTypeIndex = contentType.IndexOf( ';' );
				if( mediaTypeIndex > 0 )
				{
					if( contentType.Substring( 0, mediaTypeIndex ).Trim().Equals( "multipart/related", StringComparison.InvariantCultureIgnoreCase ) )
					{
						string mediaParameters = contentType.Substring( mediaTypeIndex + 1 ).Trim();
						// Only the first '=' is examined. "boundary=abc; type=x" yields "abc",
						// and "type=x; boundary=abc" yields a null boundary.
						int parameterIndex = mediaParameters.IndexOf( '=' );
						if( parameterIndex >= 0 && mediaParameters.Substring( 0, parameterIndex ).Trim().Equals( "boundary", StringComparison.InvariantCultureIgnoreCase ) )
							boundary = mediaParameters.Substring( parameterIndex + 1 ).Split( ';' )[ 0 ].Trim();
						return true;
					}
				}
			}
			return false;
		}
	}
}
