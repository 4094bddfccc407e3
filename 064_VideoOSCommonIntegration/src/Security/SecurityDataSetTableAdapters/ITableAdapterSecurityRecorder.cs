namespace VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters
{
	/// <summary>
	/// This interface is derived from ITableAdapterSecurity and only adds some special fill functions as required when
	/// replacing generic adapters with special adapters operating on security data fed into and out of the
	/// SecurityDataSet instance (which is always the parameter in all calls).
	/// </summary>
	public interface ITableAdapterSecurityRecorder : ITableAdapterSecurity
	{
		/// <summary>
		/// Used to execute a special fill that is based on an id parameter.
		/// </summary>
		/// <param name="ds">Data result storage object.</param>
		/// <param name="idRecorder">Recorder id to be used in filling.</param>
		void FillByRecorder(global::VideoOS.Common.Integration.Security.SecurityDataSet ds, string idRecorder);
	}
}
