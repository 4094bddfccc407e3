/*
 * Exposes branding values from a signed resources.xml file. The constructor loads the XML from the
 * locator's path, wraps it in an OemResourcePackage and throws InvalidOemResourceException if the
 * signature does not validate. Each string property looks up the resource item whose name equals
 * the property's own name. It throws MissingOemResourceException when that item is absent or is
 * not a string.
 */
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.LogServer.Exceptions;
using VideoOS.Utilities.OemResource;

namespace VideoOS.LogServer.Resources
{
	using System;
	using System.IO;
	using System.Diagnostics.CodeAnalysis;

	internal class OemResources : IOemResources
	{
		private readonly OemResourcePackage _oemResourcePackage;

		public string CommonApplicationDataFolder
		{
			get
			{
				// For example, a CompanyNameShort of X and a DefaultInstallDirectory of Y give
				// <common application data>\X\Y.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), this.CompanyNameShort, this.DefaultInstallDirectory);
			}
		}
		public string CompanyNameShort
		{
			get
			{
				return this.GetResourceString();
			}
		}

		public string DefaultInstallDirectory
		{
			get
			{
				return this.GetResourceString();
			}
		}
		public string LogServerDisplayName
		{
			get
			{
				return this.GetResourceString();
			}
		}

		public OemResources(IResourcesFolderLocator resourcesFolderLocator)
		{
			if (resourcesFolderLocator == null)
			{
				throw new ArgumentNullException("resourcesFolderLocator");
			}
			XmlDocument resourceDocument = new XmlDocument();
			resourceDocument.Load(resourcesFolderLocator.ResourceFilePath);

			_oemResourcePackage = new OemResourcePackage(resourceDocument);
			if (!_oemResourcePackage.ValidateSignature())
			{
				throw new InvalidOemResourceException();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "CallerMemberName is used for convenience, and requires a default parameter.")]
		private string GetResourceString([CallerMemberName] string name = "")
		{
			string returnValue = _oemResourcePackage.GetResourceItem(name)?.ResourceValueAsObject as string;
			if (returnValue == null)
			{
				throw new MissingOemResourceException();
			}
			return returnValue;
		}
	}
}
