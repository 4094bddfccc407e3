/*
 * Exposes one row of the configuration dataset's compressors table as a typed object. Every
 * property reads or writes that row directly, so a change lands in the shared dataset at once and
 * nothing is cached here. The Guid id is kept in the row as its string form, unsigned settings are
 * stored as signed ints, and a null ConfigData becomes a database null. The handler number,
 * written as invariant-culture text, is the sort key for ICollectionSort.
 */
using System;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Windows codec
    /// </summary>
    public class Compressor : ICollectionSort
    {  
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.CompressorsRow _datarow;

        public ConfigurationDataSet.CompressorsRow DataRow
        {
            get
            {
                return _datarow;
            }
        }



        public Guid IDCompressor
        {
            get
            {
                // The Guid constructor throws if the stored string is not in a Guid format, so a
                // row with a bad or null IDCodec fails here rather than when the row is loaded.
                return new Guid(_datarow.IDCodec);
            }
            set
            {
                _datarow.IDCodec = value.ToString();
            }
        }

        public int Handler
        {
            set
            {
                _datarow.Handler = value;
            }
            get
            {
                return _datarow.Handler;
            }
        }

        public uint Flags
        {
            set
            {
                // In C#'s default unchecked context this cast keeps the bits: 3000000000 is stored
                // as -1294967296, and the getter's cast back to uint returns 3000000000 again.
                // Quality, KeyFrames and DataRate use the same round trip.
                _datarow.Flags = (int)value;
            }
            get
            {
                return (uint)_datarow.Flags;
            }
        }


        public uint Quality
        {
            set
            {
                _datarow.Quality = (int)value;
            }
            get
            {
                return (uint)_datarow.Quality;
            }
        }
        public uint KeyFrames
        {
            set
            {
                _datarow.KeyFrames = (int)value;
            }
            get
            {
                return (uint)_datarow.KeyFrames;
            }
        }
        public uint DataRate
        {
            set
            {
                _datarow.DataRate = (int)value;
            }
            get
            {
                return (uint)_datarow.DataRate;
            }
        }

        public byte[] ConfigData
        {
            set
            {
                // A null array is stored as a database null, not as an empty array, and the getter
                // turns that null back into null.
                if (value == null)
                    _datarow.SetConfigDataNull();
                else
                    _datarow.ConfigData = value;
            }
            get
            {
                if (!_datarow.IsConfigDataNull())
                    return _datarow.ConfigData;
                return null;
            }
        }

        /// <summary>
        /// Initialize a new instance
        /// </summary>
        public Compressor(ConfigurationManager manager, ConfigurationDataSet.CompressorsRow datarow)
        {
            _configurationManager = manager;
            _datarow = datarow;
        }
        #region ICollectionSort Members

        /// <summary>
        /// Used by the ICollectionSort implementation
        /// </summary>
        public string DisplaySortKey
        {
            // Invariant culture keeps the key's text the same whatever the current culture is.
            get { return Handler.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        #endregion
    }
}
