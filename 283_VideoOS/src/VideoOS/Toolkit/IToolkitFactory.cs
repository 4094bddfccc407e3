using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// Makes toolkits from configuration XML and deletes them again. Disposing the factory deletes
	/// the toolkits it still holds.
	/// </summary>
	public interface IToolkitFactory : IDisposable
	{
		IToolkit CreateInstance(string configurationXml);

		void DeleteInstance(IToolkit toolkit);

		void EnsureCoreToolkitsLoaded();
	}
}
