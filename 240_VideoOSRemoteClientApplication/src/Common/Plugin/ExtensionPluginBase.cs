using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
	/// <summary>
	/// Base class for extension plugins.
	/// </summary>
	public abstract class ExtensionPluginBase : PluginBase, IExtensionPlugin
	{
        private IControllerManager _controllerManager;
		private bool _isClosed;
		private bool _isInitialized;
		
		/// <summary>
		/// Implements <see cref="IPlugin"/>
		/// </summary>
		[NotNull]
		public IControllerManager ControllerManager
		{
			get
			{
				if (_controllerManager == null)
				{
					throw new InvalidOperationException("ControllerManager is null! Make sure to call Init first");
				}

				return _controllerManager;
			}
		}

		/// <summary>
		/// Implements <see cref="IPlugin"/>
		/// </summary>
		public void Init([NotNull] IControllerManager controllerManager)
		{
			// A null manager throws even on a second call, before the already-initialized check.
			controllerManager.NullCheck(nameof(controllerManager));
			// Repeated calls are ignored, so DoInit runs at most once per instance.
			if (_isInitialized)
			{
				return;
			}

			_controllerManager = controllerManager;
			// The flag is set only after DoInit returns, so if DoInit throws, a later Init call
			// runs it again.
			DoInit();
            _isInitialized = true;
        }

        protected abstract void DoInit();

		/// <summary>
		/// Implements <see cref="IPlugin"/>
		/// </summary>
		public void Close()
		{
			// Close before Init, or a second Close, does nothing; DoClose runs at most once.
			if (_isClosed || !_isInitialized)
			{
				return;
			}

			// The flag is set before DoClose, so DoClose is not retried if it throws.
			_isClosed = true;
			DoClose();
		}

		protected abstract void DoClose();


        /// <summary>
        /// Indicates if the window is ready, i.e. at least one work room is present.
        /// </summary>
        protected bool IsReady => ControllerManager?.MultiWindowController.GetGlobalSelectedWindowManager() != null && ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.Workrooms.Any();
	}
}
