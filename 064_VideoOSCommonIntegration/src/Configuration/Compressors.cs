/*
 * Wraps each row of the dataset's Compressors table in a Compressor object whose properties read
 * and write the row directly. The wrappers are kept in a dictionary keyed by the codec Guid. The
 * collection fills itself from the table on construction and can add either an existing row or a
 * newly created one. Compressors can also be found by handler number.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace VideoOS.Common.Integration.Configuration
{
	#region Compressor class

	public class Compressor
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.CompressorsRow _datarow;

		public Compressor(ConfigurationManager manager, ConfigurationDataSet.CompressorsRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}


		public ConfigurationDataSet.CompressorsRow DataRow
		{
			get { return _datarow; }
		}

		public Guid IDCompressor
		{
			// The codec ID is stored as a string and parsed on every read; a value that is not a
			// Guid makes the Guid constructor throw FormatException.
			get { return new Guid(_datarow.IDCodec); }
		}

		public int Handler
		{
			get { return _datarow.Handler; }
			set { _datarow.Handler = value; }
		}

		public int Flags
		{
			get { return _datarow.Flags; }
			set { _datarow.Flags = value; }
		}

        public int Quality
        {
            get { return _datarow.Quality; }
            set { _datarow.Quality = value; }
        }

        public int KeyFrames
        {
            get { return _datarow.KeyFrames; }
            set { _datarow.KeyFrames = value; }
        }

        public int DataRate
        {
            get { return _datarow.DataRate; }
            set { _datarow.DataRate = value; }
        }

		public byte[] ConfigData
		{
			get 
			{
				// A database null in the column is returned as a null array, and setting null
				// writes database null back.
				if (_datarow.IsConfigDataNull())
					return null;
				return _datarow.ConfigData; 
			}
			set 
			{ 
				if (value == null)
					_datarow.SetConfigDataNull();
				else
					_datarow.ConfigData = value;
			}
		}

        public string DisplaySortKey
        {
            // The invariant culture keeps the key the same whatever the current culture is.
            get { return Handler.ToString(CultureInfo.InvariantCulture); }
        }
	}

	#endregion

	public class Compressors : DictionaryBase
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.CompressorsDataTable _table;

		public Compressors(ConfigurationManager manager)
		{
			if (manager == null)
				throw new ArgumentNullException("manager");

			_configurationManager = manager;
			_table = _configurationManager.Dataset.Compressors;
			// The table is filled first so that the loop below sees every stored row.
			_configurationManager.EnsureTableDataLoaded(_table);

			// load all items
			foreach (DataRow r in _table)
			{
				Add((ConfigurationDataSet.CompressorsRow)r);
			}
		}

		/// <summary>
		/// Search codec with id
		/// </summary>
		public Compressor this[Guid codecId]
		{
			get
			{
				return (Compressor)(Dictionary[codecId]);
			}
		}

		/// <summary>
		/// Search codec with handler
		/// </summary>
		public Compressor this[int handler]
		{
			get
			{
				// Scans the Hashtable values in order and returns the first match, or null when no
				// compressor uses the handler. If two compressors share a handler, which one is
				// returned is not defined.
				foreach (Compressor c in Values)
				{
					if (c.Handler == handler)
						return c;
				}
				return null;
			}
		}

		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		public Compressor Add(ConfigurationDataSet.CompressorsRow row)
		{
			Compressor compressor = new Compressor(_configurationManager, row);
			// Keyed by the parsed codec ID; a second compressor with the same ID makes
			// Dictionary.Add throw ArgumentException.
			Dictionary.Add(compressor.IDCompressor, compressor);

			return compressor;
		}

		public Compressor Add(
			Guid idCompressor,
			int handler,
            int quality,
            int keyFrames,
            int dataRate,
            byte[] configData
            )
		{
			// Creates the table row, stamped with the current UTC time and with the ID in string
			// form, then wraps it in a Compressor.
			Compressor compressor = new Compressor(_configurationManager, 
				_table.AddCompressorsRow(
				DateTime.UtcNow,
				idCompressor.ToString(),
				handler, 0,
				quality,
				keyFrames,
				dataRate,
				configData)
				);

			Dictionary.Add(compressor.IDCompressor, compressor);

			return compressor;
		}
	}
}
