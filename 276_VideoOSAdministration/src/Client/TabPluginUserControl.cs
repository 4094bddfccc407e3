using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Base of the tab pages that the configuration screens show for the selected objects: it keeps
	/// the application, configuration and image list that the screen initializes it with, the dirty
	/// state, and raises the tab plugin, dirty, save and undo events that the screen subscribes to.
	/// </summary>
	public class TabPluginUserControl : UserControl, ITabPluginUserControl
	{
		public App App { get; private set; }

		public ConfigurationManager ConfigurationManager { get; private set; }

		public ImageList MasterImageList { get; private set; }

		public bool IsDirty { get; private set; }

		public event TabPluginEventHandler TabPluginEvent;

		public event DirtyEventHandler DirtyEvent;

		public event SaveChangesEventHandler SaveChangesEvent;

		public event UndoChangesEventHandler UndoChangesEvent;

		public event AfterSaveEventHandler AfterSaveEvent;

		public virtual void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList)
		{
			App = app;
			ConfigurationManager = configurationManager;
			MasterImageList = masterImageList;
		}

		/// <summary>
		/// Deinitializes the page before it is removed, through <see cref="DeInit"/>.
		/// </summary>
		public void Deinitialize()
		{
			DeInit();
		}

		public virtual void DeInit()
		{
			App = null;
			ConfigurationManager = null;
			MasterImageList = null;
		}

		public virtual void Activate()
		{
		}

		public virtual void Deactivate()
		{
		}

		public virtual string TabText => Text;

		public virtual Icon TabIcon => null;

		public virtual string ToolTipText => null;

		public virtual string HelpTopic => null;

		public virtual bool ValidateAndSave()
		{
			return true;
		}

		public virtual void RefreshData()
		{
		}

		public virtual void ClearDirty()
		{
			IsDirty = false;
		}

		public virtual void AfterSave()
		{
			AfterSaveEvent?.Invoke(this, EventArgs.Empty);
		}

		protected void OnTabPluginEvent(object sender, TabPluginInEventArgs e)
		{
			TabPluginEvent?.Invoke(sender, e);
		}

		/// <summary>
		/// Sets the page dirty; the handlers of the dirty event still see the state before.
		/// </summary>
		protected void SetDirty(object sender, EventArgs e)
		{
			DirtyEvent?.Invoke(sender, e);
			IsDirty = true;
		}

		protected void SetDirty()
		{
			SetDirty(this, EventArgs.Empty);
		}

		/// <summary>
		/// Asks the screen to save; the page is clean afterwards unless the user cancelled.
		/// </summary>
		protected bool SaveChanges(object sender, SaveChangesEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException(nameof(e));
			SaveChangesEvent?.Invoke(sender, e);
			if (e.ButtonPressed == DialogResult.Cancel)
				return false;
			IsDirty = false;
			return true;
		}

		protected bool SaveChanges()
		{
			return SaveChanges(this, new SaveChangesEventArgs(false, false));
		}

		protected void UndoChanges(object sender, UndoChangesEventArgs e)
		{
			UndoChangesEvent?.Invoke(sender, e);
			IsDirty = false;
		}
	}
}
