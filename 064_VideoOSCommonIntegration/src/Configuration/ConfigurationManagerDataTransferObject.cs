/*
 * Carries a ConfigurationDataSet together with two tick values across a remoting boundary, using
 * custom ISerializable serialization. When serialized, the dataset is written with BinaryFormatter
 * through a deflate stream into one byte array. When deserialized, only those bytes are stored,
 * and the DataSet property inflates them on first access with a binder that admits a fixed set of
 * types. A copy that is passed on again before its dataset was read reuses the compressed bytes as
 * they are.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using VideoOS.Common.Integration.Configuration;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Data transfer object used for sending the dataset over a remoting channel
	/// </summary>
	[Serializable]
	public class ConfigurationManagerDataTransferObject : ISerializable
	{
		public ConfigurationManagerDataTransferObject(ConfigurationDataSet ds)
		{
			_configurationDataSet = ds;
		}
		byte[] _serializedDataSet;
		ConfigurationDataSet _configurationDataSet;

		/// <summary>
		/// A DataSet with all data required by the client.
		/// </summary>
		public ConfigurationDataSet DataSet
		{
			get
			{
				if (_configurationDataSet == null)
				{
					// Inflated only once, and the bytes are dropped afterwards so that only the
					// dataset is held. If the stream's root object is not a ConfigurationDataSet,
					// the as cast leaves null.
					_configurationDataSet = UnzipSerializableObject(_serializedDataSet) as ConfigurationDataSet;
					_serializedDataSet = null;
				}

				return _configurationDataSet;
			}
		}

		/// <summary>
		/// Last time event property ticks from the Environment
		/// </summary>
		public long LastUpdate { get; set; }

		/// <summary>
		/// Next update in Ticks (from Environment)
		/// </summary>
		public long NextUpdate { get; set; }

		/// <summary>
		/// Typesafe deserialization constructor (using SerializationInfo)
		/// </summary>
		/// <param name="info">System.Runtime.Serialization.SerializationInfo</param>
		/// <param name="context">System.Runtime.Serialization.StreamingContext</param>
		protected ConfigurationManagerDataTransferObject(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// Only the compressed bytes are kept here; decompression is deferred to the DataSet
			// getter.
			_serializedDataSet = (byte[])(info.GetValue("ZipSerializedDataSet", typeof(byte[])));
			_configurationDataSet = null;

			LastUpdate = info.GetInt64("LastUpdate");
			NextUpdate = info.GetInt64("NextUpdate");
		}

		/// <summary>
		/// Get the object data for this instance
		/// </summary>
		/// <returns>SerializationInfo with data from this instance</returns>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// make sure the dataset is serialized
			if (_serializedDataSet != null)
				info.AddValue("ZipSerializedDataSet", _serializedDataSet);
			else
				info.AddValue("ZipSerializedDataSet", ZipSerializableObject(_configurationDataSet));

			info.AddValue("LastUpdate", LastUpdate);
			info.AddValue("NextUpdate", NextUpdate);
		}

		#region private methods
		static private byte[] ZipSerializableObject(object ds)
		{
			MemoryStream ms = new MemoryStream();

			try
			{
				BinaryFormatter formatter = new BinaryFormatter();
				DeflaterOutputStream s = new DeflaterOutputStream(ms);
				formatter.Serialize(s, ds);
				// Closing the deflater finishes the compressed data and also closes the memory
				// stream; ToArray still works on a closed MemoryStream.
				s.Close();
			}
			catch (OutOfMemoryException)
			{
				// ms.Length reports how much compressed output was written before memory ran out;
				// the exception is then rethrown unchanged.
				System.Diagnostics.Debug.WriteLine("Out of memory for serialized dataset: " + ms.Length + " bytes");
				throw;
			}
			catch (Exception serializationException)
			{
				// Any other failure is wrapped, with the original kept as the inner exception.
				throw new Exception("Error getting bytes", serializationException);
			}

			return ms.ToArray();
		}

		private static object UnzipSerializableObject(byte[] data)
		{
			MemoryStream ms = new MemoryStream(data);
			BinaryFormatter formatter = new BinaryFormatter();
			// The binder is set before Deserialize, so every type named in the stream is checked
			// before it is created.
			formatter.Binder = new DataSetBinder(typeof(ConfigurationDataSet));
			Stream s = new InflaterInputStream(ms);
			object ds = formatter.Deserialize(s);
			s.Close();
			return ds;
		}

		/// <summary>
		/// Lets a BinaryFormatter read only the given typed DataSet and the types that a DataSet
		/// serializes (its remoting version is a System.Version); the security data transfer object
		/// uses it as well.
		/// </summary>
		internal sealed class DataSetBinder : SerializationBinder
		{
			private readonly Type _dataSetType;

			internal DataSetBinder(Type dataSetType)
			{
				_dataSetType = dataSetType;
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				// An unresolved name gives null rather than an exception, and is then rejected
				// below.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				Type element = type;
				// Arrays are judged by their element type; for example, System.String[][] is
				// checked as System.String.
				while (element != null && element.IsArray)
					element = element.GetElementType();
				if (element == null || !IsAllowed(element))
					throw new SerializationException("Unexpected type in serialized dataset: " + typeName);
				return type;
			}

			private bool IsAllowed(Type t)
			{
				// Allows the configured dataset type, any type from the System.Data assembly,
				// primitives and a short list of common framework types. Anything else makes
				// BindToType throw SerializationException, which stops deserialization.
				return t == _dataSetType
					|| t.Assembly == typeof(DataSet).Assembly
					|| t.IsPrimitive
					|| t == typeof(object) || t == typeof(string) || t == typeof(decimal)
					|| t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan)
					|| t == typeof(Guid) || t == typeof(DBNull) || t == typeof(Version)
					|| t == typeof(ArrayList) || t == typeof(Hashtable) || t == typeof(BitArray);
			}
		}
		#endregion
	}
}
