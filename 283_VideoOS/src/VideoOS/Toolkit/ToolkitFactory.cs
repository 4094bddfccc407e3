using System;
using System.Collections.Generic;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// Makes the managed toolkit that a configuration XML asks for (its toolkit element's type:
	/// source, generic, export, audio or service) over a toolkit of the engine, and keeps it until
	/// DeleteInstance or Dispose releases it.
	/// </summary>
	public class ToolkitFactory : IToolkitFactory
	{
		private readonly HashSet<Toolkit> _instances = new HashSet<Toolkit>();

		private bool _disposed;

		public void EnsureCoreToolkitsLoaded()
		{
			if (!NmToolkit.Engine.CoreToolkitsLoaded)
			{
				NmToolkit.Engine.LoadCoreToolkits();
			}
		}

		/// <summary>
		/// Throws ToolkitException when the configuration is not XML or names no known toolkit.
		/// </summary>
		public unsafe IToolkit CreateInstance(string configurationXml)
		{
			lock (_instances)
			{
				if (_disposed)
				{
					throw new ObjectDisposedException(nameof(ToolkitFactory));
				}
				EnsureCoreToolkitsLoaded();
				NmToolkit.ImToolkit* native = NmToolkit.Engine.CreateToolkit(configurationXml, out string error);
				if (native == null)
				{
					throw new ToolkitException(error);
				}

				Toolkit toolkit;
				switch (NmToolkit.Engine.GetKind(native))
				{
					case NmToolkit.ToolkitKind.Source: toolkit = new LivePlaybackSourceToolkit(native); break;
					case NmToolkit.ToolkitKind.Dictionary: toolkit = new DictionaryToolkit(native); break;
					case NmToolkit.ToolkitKind.Export: toolkit = new ExportToolkit(native); break;
					case NmToolkit.ToolkitKind.Audio: toolkit = new AudioToolkit(native); break;
					default: toolkit = new ServiceToolkit(native); break;
				}
				_instances.Add(toolkit);
				return toolkit;
			}
		}

		/// <summary>
		/// Releases a toolkit this factory made. A toolkit already deleted, or made elsewhere, is left alone.
		/// </summary>
		public void DeleteInstance(IToolkit toolkit)
		{
			Toolkit instance = toolkit as Toolkit;
			lock (_instances)
			{
				if (instance == null || !_instances.Remove(instance))
				{
					return;
				}
			}
			instance.Release();
		}

		public void Dispose()
		{
			List<Toolkit> instances;
			lock (_instances)
			{
				_disposed = true;
				instances = new List<Toolkit>(_instances);
				_instances.Clear();
			}
			foreach (Toolkit instance in instances)
			{
				instance.Release();
			}
		}
	}
}
