namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
    /// <summary>
    /// A table adapter whose table holds rows of single recorders: it can read only one recorder's rows.
    /// </summary>
    public interface ITableAdapterRecorder : ITableAdapter {
        void FillByRecorder(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet ds, string recorderId);
    }

    /// <summary>
    /// A table adapter whose table holds data that only the server uses; recorders are not given it.
    /// </summary>
    public interface ITableAdapterServer : ITableAdapter {
    }
}
