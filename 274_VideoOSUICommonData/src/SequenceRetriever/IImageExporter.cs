namespace VideoOS.UI.Common.Data.SequenceRetriever
{
	/// <summary>
	/// Exports images from a camera.
	/// </summary>
	public interface IImageExporter
	{
		/// <summary>
		/// Connect to a camera.
		/// </summary>
		/// <param name="cameraId"></param>
		/// <param name="maxWidth"></param>
		/// <param name="maxHeight"></param>
		/// <returns></returns>
		bool Connect(System.Guid cameraId, int maxWidth, int maxHeight);

		/// <summary>
		/// Close the exporter.
		/// </summary>
		void Close();

		/// <summary>
		/// Get the image at a certain time.
		/// </summary>
		/// <param name="requestTime"></param>
		/// <param name="data"></param>
		/// <param name="imageTime"></param>
		/// <returns></returns>
		bool GetImage(System.DateTime requestTime, ref byte[] data, ref System.DateTime imageTime);
	}
}
