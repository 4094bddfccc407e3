namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Distinguishes an initial license setup from a later update.
	/// </summary>
	internal enum LicenseUpdateOption
	{
		Initialize,

		Update
	}
}
