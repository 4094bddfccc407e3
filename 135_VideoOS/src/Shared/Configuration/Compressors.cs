using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Collection of video or audio compressors
	/// </summary>
	public class Compressors : DictionaryBase
	{
		private ConfigurationManager _configurationManager;
		private DataSet.ConfigurationDataSet.CompressorsDataTable _table;
		public Compressors(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Compressors;

			// Load from DataRows
			foreach (DataRow row in _table)
			{
				// Each row is added through Add, so a duplicate compressor ID throws and stops the
				// constructor.
				Add(row as DataSet.ConfigurationDataSet.CompressorsRow);
			}
		}

		/// <summary>
		/// Indexer giving direct access to items by their type-ID
		/// </summary>
		public Compressor this[Guid IDCodec]
		{
			get { return (Compressor)Dictionary[IDCodec]; }
		}

		/// <summary>
		/// Indexer giving direct access to items by their handler ID
		/// </summary>
		public Compressor this[int handler]
		{
			// This is a linear scan that returns the first match in dictionary order, or null when
			// no compressor has this handler.
			get 
			{ 
				Compressor foundCompressor = null;
				foreach (Compressor compressor in Values)
				{
					if (compressor.Handler == handler)
					{
						foundCompressor = compressor;
						break;
					}
				}
				return foundCompressor;
			}
		}
	

		/// <summary>
		/// Gets a collection of all keys (Compressor IDs)
		/// </summary>
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		/// <summary>
		/// Gets a collection of all values (Compressors)
		/// </summary>
		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		/// <summary>
		/// Adds a perpared row to the collection
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public Compressor Add(DataSet.ConfigurationDataSet.CompressorsRow row)
		{
			Compressor item = new Compressor(_configurationManager, row);
			// The key is the compressor's own ID, which is also the key used by the Guid indexer.
			Dictionary.Add (item.IDCompressor, item);
			return item;
		}

		/// <summary>
		/// Adds a new compressor
		/// </summary>
		/// <param name="IDCompressor">ID to use as the key</param>
		/// <param name="handler"></param>
		/// <param name="flags"></param>
		/// <param name="quality"></param>
		/// <param name="keyFrames"></param>
		/// <param name="dataRate"></param>
		/// <param name="configData"></param>
		/// <returns></returns>
		public Compressor Add(Guid IDCompressor, int handler, uint flags, uint quality, uint keyFrames, uint dataRate, byte[] configData)
		{
			Compressor item = new Compressor(_configurationManager, _table.AddCompressorsRow(
				DateTime.UtcNow, IDCompressor.ToString(), handler, (int)flags, (int)quality, (int)keyFrames, (int)dataRate, configData));
			Dictionary.Add (item.IDCompressor, item);
			return item;
		}
	}
}
