using System.Linq;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
	/// <summary>
	/// Implementation of <see cref="ISnapshot" /> supplying the ability to get a JpegImageData for a snapshot, and optionally supply plate and country info if the snapshot is a license
	/// plate in a video source configured with an LPR server.
	/// </summary>
	public class Snapshot : ISnapshot
	{
		/// <summary>
		/// Initiates a new object, with a supplied <param name="jpegImageData" />.
		/// </summary>
		public Snapshot(IJpegImageData jpegImageData)
			: this(jpegImageData, null)
		{
		}

		/// <summary>
		/// Initiates a new object, with a supplied <param name="jpegImageData" />, <param name="recognitionResult" />.
		/// </summary>
		public Snapshot(IJpegImageData jpegImageData, RecognitionResult recognitionResult)
		{
			JpegImageData = jpegImageData;
			RecognitionResult = recognitionResult;
		}

		/// <summary>
		/// Gets and sets a <see cref="IJpegImageData" /> instance for the snapshot.
		/// </summary>
		public IJpegImageData JpegImageData { get; set; }

		/// <summary>
		/// Gets and sets a <see cref="RecognitionResult" /> instance for the snapshot.
		/// </summary>
		public RecognitionResult RecognitionResult { get; set; }

		/// <summary>
		/// Gets the plate <see cref="string" /> for the snapshot.
		/// </summary>
		public string Plate
		{
			get
			{
				// Each level of the result may be missing; in that case an empty string is
				// returned instead of null.
				if (RecognitionResult == null) return string.Empty;

				if (RecognitionResult.Plates == null) return string.Empty;

				// Only the first recognised plate is reported; any further plates are ignored.
				if (!RecognitionResult.Plates.Any()) return string.Empty;

				if (RecognitionResult.Plates[0].RegistrationNumber == null) return string.Empty;

				return RecognitionResult.Plates[0].RegistrationNumber.Value;
			}
		}

		/// <summary>
		/// Gets the country <see cref="string" /> for the snapshot.
		/// </summary>
		public string Country
		{
			get
			{
				// Same guards as Plate. The country also comes from the first plate only, so Plate
				// and Country always describe the same plate.
				if (RecognitionResult == null) return string.Empty;

				if (RecognitionResult.Plates == null) return string.Empty;

				if (!RecognitionResult.Plates.Any()) return string.Empty;

				if (RecognitionResult.Plates[0].Country == null) return string.Empty;

				return RecognitionResult.Plates[0].Country.CountryCode;
			}
		}
	}
}
