using System;
using System.Globalization;

using Microsoft.Win32;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Allows an application to retrieve Account information.
	/// </summary>
	public sealed class AccountInformationHelper : IDisposable
	{
		#region Fields

		private readonly DataService _accountInfoService;
		private readonly string      _encryptedSlcKey;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AccountInformationHelper"/> class.
		/// </summary>
		public AccountInformationHelper(string encryptedSlcKey, Uri ownerInformationUrl)
		{
			// The URL is required because the service address comes only from it; the license key
			// is passed through unchecked.
			if (ownerInformationUrl == null)
			{
				throw new ArgumentNullException(nameof(ownerInformationUrl));
			}

			_encryptedSlcKey = encryptedSlcKey;

			_accountInfoService = new DataService
			{
				Url = ownerInformationUrl.AbsoluteUri
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AccountInformationHelper"/> class.
		/// </summary>
		public AccountInformationHelper(string encryptedSlcKey, TimeSpan timeout, Uri ownerInformationUrl) : this(encryptedSlcKey, ownerInformationUrl)
		{
			// Timeout is in milliseconds as an int, so a span at or beyond int.MaxValue ms (about
			// 24.8 days) cannot convert; it is skipped and the service keeps its default timeout.
			if (timeout.TotalMilliseconds < int.MaxValue)
			{
				_accountInfoService.Timeout = Convert.ToInt32(timeout.TotalMilliseconds, CultureInfo.InvariantCulture);
			}
		}

		#endregion

		#region Event Handlers

		internal class DetailsEventArgs : EventArgs
		{
			public string CustomerInfoXml { get; private set; }

			public string Link { get; private set; }

			public DetailsEventArgs(string details, Uri link)
			{
				CustomerInfoXml = details;

				// A null link leaves Link null rather than an empty string.
				if (link != null)
				{
					Link = link.ToString();
				}
			}
		}

		#endregion

		#region Internal methods

		internal static string GetOwnerInformationServiceUrl()
		{
			string url = null;

			string currentUserApplicationRegistryPath = VideoOS.Common.Integration.OemResources.Instance.Manager.CurrentUserApplicationRegistryPath;

			try
			{
				// GetValue returns null when the key or value is absent, and "as string" also
				// yields null for a non-string value, so both fall through to the default.
				url = Registry.GetValue(currentUserApplicationRegistryPath, "OwnerInformationUrl", null) as string;

				if (!string.IsNullOrEmpty(url))
				{
					return url;
				}
			}
			catch
			{
				// noninterested - fallback to default 
			}

			// Reached when the registry value is missing, empty or unreadable. The default is
			// written back so later reads find it in the user's settings.
			url = VideoOS.Common.Integration.OemResources.Instance.Manager.OwnerInformationUrl;
			try
			{
				// A failed write is ignored; the default is still returned, just not persisted.
				Registry.SetValue(currentUserApplicationRegistryPath, "OwnerInformationUrl", url);
			}
			catch
			{
				// noninterested - fallback to default 
			}

			return url;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the Account information in XMl format.
		/// </summary>
		/// <returns>Account information represented with an xml string.</returns>
		public string RetrieveAccountInformation()
		{
			_accountInfoService.GetAccountInformation(_encryptedSlcKey, out string result);

			return result;
		}

		/// <summary>
		/// Returns a link to the Account information editing page.
		/// </summary>
		/// <returns>Url to an endpoint to allow changing Account information.</returns>
		public string RetrieveAccountInformationEditUrl()
		{
			return _accountInfoService.GetEditUrl();
		}

		/// <summary>
		/// Returns site info.
		/// </summary>
		/// <param name="accountDetails">Xml string containing the Account info.</param>
		internal void GetSiteInformation(out string accountDetails)
		{
			_accountInfoService.GetSiteInformation(_encryptedSlcKey, out accountDetails);
		}

		#endregion
		#region Implementation of IDisposable

		/// <inheritdoc />
		public void Dispose()
		{
			// Disposes the owned SOAP client; the helper must not be used afterwards.
			_accountInfoService.Dispose();
		}
		#endregion
	}
}
