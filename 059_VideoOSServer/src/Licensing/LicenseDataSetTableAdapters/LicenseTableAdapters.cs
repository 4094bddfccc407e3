using System.Data.SqlClient;

namespace VideoOS.Server.Licensing.LicenseDataSetTableAdapters
{
    /// <summary> Represents the interface for self filling adapters with dataset as return value </summary>
    internal interface IFillableTableAdapterLicensing : ITableAdapterLicensing
    {
        /// <summary> Fills the dataset</summary>
        void Fill(LicenseDataSet ds);
    }

    /// <summary> Represents the interface for self filling filter adapters </summary>
    internal interface ITableAdapterRecorderLicensing : ITableAdapterLicensing
    {
        /// <summary> Fills the dataset</summary>
        void FillByRecorderId(LicenseDataSet ds, string idRecorder);
    }
}
