namespace VideoOS.UI.Common.Data.SequenceRetriever
{

	/// <summary>
	/// Use providers version of ImageExporter
	/// </summary>
	public interface IImageExporterFactory
	{
		/// <summary>
		/// Created provider version of ImageExporter
		/// </summary>
		/// <returns></returns>
		IImageExporter CreateImageExporter();
	}
}
