namespace VideoOS.RemoteClient.Application.Data.Export;

/// <summary>
/// Constants used in Export.
/// </summary>
public static class ExportConstants
{
	/// <summary>
	/// The maximum length of an export name.
	/// </summary>
	public static readonly int MaxExportNameLength = 40;
}
