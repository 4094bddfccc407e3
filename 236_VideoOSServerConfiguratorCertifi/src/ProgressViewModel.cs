using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using System;
using System.Linq;
using System.Windows.Media;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
	/// <summary>
	/// The view model to <see cref="ProgressControl"/>
	/// </summary>
	public class ProgressViewModel
	{
		/// <summary>
		/// Gets the application title.
		/// </summary>
		/// <value>The application title.</value>
		public string ApplicationTitle { get; }

		/// <summary>
		/// Gets the application icon.
		/// </summary>
		/// <value>The application icon.</value>
		public ImageSource ApplicationIcon { get; }

		/// <summary>
		/// Gets a value indicating whether [register].
		/// </summary>
		/// <value><c>true</c> if [register]; otherwise, <c>false</c>.</value>
		public bool Register { get; }

		/// <summary>
		/// Gets a value indicating whether [enable encryption].
		/// </summary>
		/// <value><c>true</c> if [enable encryption]; otherwise, <c>false</c>.</value>
		public bool EnableEncryption { get; }

		/// <summary>
		/// Gets a value indicating whether [disable encryption].
		/// </summary>
		/// <value><c>true</c> if [disable encryption]; otherwise, <c>false</c>.</value>
		public bool DisableEncryption { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressViewModel" /> class.
		/// </summary>
		/// <param name="applicationResources">The application resources service.</param>
		/// <param name="register">True if the Proceed event relates to a request to register</param>
		/// <param name="enableEncryption">True if the Proceed event relates to a request to set encryption status to enabled</param>
		/// <param name="disableEncryption">True if the Proceed event relates to a request to set encryption status to disabled</param>
		/// <exception cref="ArgumentNullException">applicationResources</exception>
		/// <exception cref="ArgumentException">Invalid combination of register, enableEncryption and disableEncryption</exception>
		public ProgressViewModel(IApplicationResources applicationResources, bool register, bool enableEncryption, bool disableEncryption)
		{
			// Fails fast because the title and icon are read from this service below.
			if (applicationResources == null)
				throw new ArgumentNullException("applicationResources");

			// The three flags select which operation the progress view describes, so exactly one
			// must be true; none or several are rejected.
			if (new[]
			{
				register, enableEncryption, disableEncryption
			}.Count(b => b) != 1)
				throw new ArgumentException("Exactly one of the boolean arguments must be set");

			ApplicationTitle = applicationResources.ServerConfiguratorApplicationName;
			// Requests a 16-pixel image; the fallback delegate yields null when no image is
			// available.
			ApplicationIcon = applicationResources.ServerConfiguratorIcon.GetImageSource(16, () => null);
			Register = register;
			EnableEncryption = enableEncryption;
			DisableEncryption = disableEncryption;
		}
	}
}
