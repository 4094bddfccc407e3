/*
 * Contract for saving a DataSet to a cache file, loading it back into a DataSet the caller
 * supplies, and deleting that cache.
 */
using System.Data;

namespace VideoOS.Recorder
{
    internal interface IDataSetCacheAccessor
    {
        string FileName
        {
            get;
        }
        void DeleteCache();
        bool LoadDataSetFromCache(DataSet dataSet);
        void WriteDataSetToCache(DataSet dataSet);
    }
}
