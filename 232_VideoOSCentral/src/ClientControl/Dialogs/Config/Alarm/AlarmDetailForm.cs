/*
 * Edits one alarm definition in a dialog. The constructor loads lists from serverData, fills the
 * combo boxes and five checked tree drop-downs, and, when an existing alarm is given, pre-checks
 * its saved selections. Event handlers keep dependent controls in step: choosing a message limits
 * which item types may be sources and enables auto-close, checking sources refills the operator
 * list and enables destinations, and the enable-rule radio buttons switch which controls are
 * active. clickSave validates the fields, builds a ConfigAlarmDetail and saves it through
 * serverData. Image quality and frame rate are held as indices into option arrays that the scroll
 * bars move.
 */
namespace VideoOS.Central.ClientControl.Dialogs.Config.Alarm
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using VideoOS.Central.Shared.Command;
	using VideoOS.Central.PlugIn;
	using VideoOS.Central.Shared.Info;
	using VideoOS.Central.ClientControl.Connection;
	using VideoOS.Central.ClientControl.Shared;
	using VideoOS.Central.ClientControl.ExceptionDialog;
	using VideoOS.Central.ClientControl.Resources;
	using VideoOS.Central.ClientControl.Controls.General;
	using VideoOS.Central.ClientControl.Util;

	public class AlarmDetailForm : System.Windows.Forms.Form
	{
		// <summary>
		// Required designer variable.
		// </summary>
		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		internal System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		/// <summary>
		/// Source of every list shown in the dialog and the target that clickSave writes to.
		/// </summary>
		private VideoOS.Central.ClientControl.Connection.ServerData serverData;
		private VideoOS.Central.ClientControl.Shared.SharedGUIdata	sharedGUIdata;
		/// <summary>
		/// Alarm id sent back on save; the constructor sets it to -1 when the dialog opens a copy
		/// of an existing alarm.
		/// </summary>
		private int id;
		/// <summary>
		/// Message filters fetched from the server once in the constructor; they seed the event
		/// message combo box.
		/// </summary>
		private System.Collections.ArrayList msgFilter;
		internal System.Windows.Forms.ComboBox comboBoxEventMessage;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox checkBoxAutoClose;
		private System.Windows.Forms.Label labelAutoClose;
		internal System.Windows.Forms.ComboBox comboBoxDestinations;
		private System.Windows.Forms.Label label8;
		internal System.Windows.Forms.ComboBox comboBoxOperator;
		protected System.Windows.Forms.ComboBox comboBoxPriority;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.Label labelPriority;
		private System.Windows.Forms.Label labelOwner;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelRelated;
		private System.Windows.Forms.Label labelMessage;
		private VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView dropDownRelated;
		private VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView dropDownSource;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPrestart;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView dropDownCheckedTreeViewEvents;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton radioButtonEvent;
		private System.Windows.Forms.RadioButton radioButtonTimeProfile;
		private System.Windows.Forms.Label label5;
		protected System.Windows.Forms.ComboBox comboBoxTimeProfile;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonAlways;
		private VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView dropDownCheckedTreeViewEnable;
		private VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView dropDownCheckedTreeViewDisable;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.VScrollBar vScrollBarImageQuality;
		private System.Windows.Forms.TextBox textBoxImageQuality;
		private System.Windows.Forms.VScrollBar vScrollBarFrameRate;
		private System.Windows.Forms.TextBox textBoxFrameRate;

		/// <summary>
		/// Group path passed in, replaced by the loaded alarm's group when one is found, and saved
		/// unchanged.
		/// </summary>
		private String group = "";
		/// <summary>
		/// Five image quality choices, each tagged with its stored value, 100 to 104, in the same
		/// order as its index.
		/// </summary>
		private TaggedItem[] _imageQualityOptions = new TaggedItem[5];
		/// <summary>
		/// Three frame rate choices whose tags, 0 to 2, equal their indices.
		/// </summary>
		private TaggedItem[] _frameRateOptions = new TaggedItem[3];					
		/// <summary>
		/// Index into _imageQualityOptions. The start value 100 is out of range on purpose of the
		/// later range check, so a new alarm falls back to index 0.
		/// </summary>
		private int _imageQualityIx = 100;
		/// <summary>
		/// Index into _frameRateOptions; it stays 0 for a new alarm.
		/// </summary>
		private int _frameRateIx;
   
		public AlarmDetailForm(VideoOS.Central.ClientControl.Connection.ServerData serverData,
							   VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata, int id, String path)
		{
			InitializeComponent();
			this.serverData = serverData;
			this.sharedGUIdata = sharedGUIdata;
			this.Tag = new ControlTag(18);
			this.id = id;
			this.group = path;

			// Adds one entry per priority from 1 to PRIORITYMAX, so combo index i stands for
			// priority i+1; with PRIORITYMAX 3 the entries are priorities 1, 2 and 3.
			for (int iPRIORITY = 1;iPRIORITY<sharedGUIdata.PriorityDefinition.PRIORITYMAX+1;iPRIORITY++)
				comboBoxPriority.Items.Add(sharedGUIdata.PriorityDefinition.PriorityText(iPRIORITY));
			comboBoxPriority.SelectedIndex = 0;

			msgFilter = serverData.getAllObjects(typeof(ConfigFilterDetail), "");

			// Merges the server's message filters with the states of every plug-in type, keyed by
			// message text; Hashtable.Add throws on a duplicate key, so message texts in msgFilter
			// must be unique.
			Hashtable temp = new Hashtable();
			foreach (ConfigFilterDetail cfd in msgFilter)
				temp.Add(cfd.msg, cfd);
			foreach (PlugInItemTypeDefinition plugInType in serverData.plugInTypes)
			{
				foreach (String message in plugInType.States)
				{
					// A plug-in state that has no filter yet gets a new one allowing only plug-in
					// sources; a state that is already known gets "P" appended, so a filter with
					// sources "C" becomes "CP".
					if (temp[message] == null)
					{
						ConfigFilterDetail newCfd = new ConfigFilterDetail(false, message, "", "P");
						temp.Add(newCfd.msg, newCfd);
					}
					else
					{
						((ConfigFilterDetail)temp[message]).sources += "P";
					}
				}
			}
			// Hashtable order is arbitrary, but the combo box is sorted, so the list appears in
			// sorted order.
			foreach (Object o in temp.Values)
				comboBoxEventMessage.Items.Add(o);

			Hashtable validSources = null;
			Hashtable validLinkSources = null;
			Hashtable validEvents = null;
			System.Collections.Generic.List<String> alarmEnableList = null;
			System.Collections.Generic.List<String> alarmDisableList = null;
			ConfigAlarmDetail.EnableRule	enableRule = ConfigAlarmDetail.EnableRule.Always;

			ConfigAlarmDetail cad = null;
			// Any id above -999999 loads the alarm with id Math.Abs(id); a negative id turns the
			// loaded alarm into a new copy with id -1 and " (2)" appended to its name.
			if (id > -999999)
			{
				cad = serverData.getConfigAlarmDetail(Math.Abs(id));
				if (cad != null)
				{
					validSources = cad.sources;
					validLinkSources = cad.linkSources;
					validEvents = cad.eventIds;
					alarmEnableList = cad.alarmEnableEventId;
					alarmDisableList = cad.alarmDisableEventId;
					group = cad.group;
					enableRule = cad.enableRule;
					_frameRateIx = cad.frameRate;
					// Stored image quality runs 100 to 104, so subtracting 100 gives the option
					// index; a stored 102 gives index 2, the "High" entry.
					_imageQualityIx = cad.imageQuality - 100;
					if (id < 0)
					{
						cad.id = -1;
						this.id = -1;
						cad.name = cad.name + " (2)";
					}
				}
			}
      
			switch (enableRule)
			{
				case ConfigAlarmDetail.EnableRule.Always:
				{
					radioButtonAlways.Checked = true;
					break;
				}
				case ConfigAlarmDetail.EnableRule.TimeProfile:
				{
					radioButtonTimeProfile.Checked = true;
					break;
				}
				case ConfigAlarmDetail.EnableRule.EventTriggered:
				{
					radioButtonEvent.Checked = true;
					break;
				}
			}

			// A placeholder entry named "Always" is added first and selected, so the combo box has
			// a selection even when no profile matches.
			TimeProfile timeProfileDummy = new TimeProfile(Guid.Empty, "Always","","","");
			this.comboBoxTimeProfile.Items.Add(timeProfileDummy);
			this.comboBoxTimeProfile.SelectedItem = timeProfileDummy;

			if (serverData.timeProfiles != null)
			{
				// SortedList orders the profiles by name; SortedList.Add throws if two profiles
				// share a name.
				SortedList times = new SortedList();
				foreach (TimeProfile tp in serverData.timeProfiles)
				{
					times.Add(tp.Name, tp);
				}
				foreach (TimeProfile tp in times.Values)
				{
					this.comboBoxTimeProfile.Items.Add(tp);
					// Uses the id parameter, not this.id, so a copy opened with a negative id
					// still selects its source alarm's time profile.
					if (id != -1 && cad != null)
					{
						if (tp.Id == cad.timeProfileId)
							this.comboBoxTimeProfile.SelectedItem = tp;
					}
				}
			}

			// items feeds the source tree, itemPlusLink the related cameras, itemPlusEvent the
			// event inputs, itemPlusAlarm the enable inputs and itemPlusAll the disable inputs.
			ArrayList items = new ArrayList();
			ArrayList itemPlusAll = new ArrayList();
			ArrayList itemPlusLink = new ArrayList();
			ArrayList itemPlusEvent = new ArrayList();
			ArrayList itemPlusAlarm = new ArrayList();

			// Wildcard entries whose IDs end in ":*" stand for all servers, all cameras or all
			// inputs; fillOperatorList and cameraSelectChanged test for these exact IDs.
			items.Add(new BaseInfoTree(sharedGUIdata.stringResourceManager.GetString("AlarmDetail_AllServers"), false, new ItemID(ItemType.server, "EngineElement:*"), null, false, sharedGUIdata.serverIconIx, true));
			items.Add(new BaseInfoTree(sharedGUIdata.stringResourceManager.GetString("AlarmDetail_AllCameras"), false, new ItemID(ItemType.camera, "CameraElement:*"), null, false, sharedGUIdata.cameraIconIx, true));
			items.Add(new BaseInfoTree(sharedGUIdata.stringResourceManager.GetString("AlarmDetail_AllInputs"), false, new ItemID(ItemType.input, "PIRElement:*"), null, false, sharedGUIdata.inputIconIx, true));

			foreach (BaseInfo folder in serverData.baseInfoObjectTable.Values)
			{
				if (folder.itemID.TypeOfID == ItemType.server)
				{
					String displayPath = folder.name;
					items.Add(new BaseInfoTree(displayPath,
						false, folder.itemID, null, false, sharedGUIdata.ToIconStateIX(folder.itemID, serverData.getSSI(new Guid(folder.itemID.ID))),	true));
					// Each server also gets an "all sources" folder node with ID "<server id>:*",
					// which the source tree's devices on that server name as their parent.
					items.Add(new BaseInfoTree(sharedGUIdata.stringResourceManager.GetString(("AlarmDetail_AllSources")) + " " + displayPath,
						false, new ItemID(ItemType.folder, folder.itemID.ID + ":*"), folder.itemID, true, sharedGUIdata.folderClosedIx,
						false));
					itemPlusAll.Add(new BaseInfoTree(displayPath, 
						false, folder.itemID, null, false, sharedGUIdata.ToIconStateIX(folder.itemID, serverData.getSSI(new Guid(folder.itemID.ID))), true));
					itemPlusLink.Add(new BaseInfoTree(displayPath, 
						false, folder.itemID, null, false, sharedGUIdata.ToIconStateIX(folder.itemID, serverData.getSSI(new Guid(folder.itemID.ID))), true));
					itemPlusEvent.Add(new BaseInfoTree(displayPath, 
						false, folder.itemID, null, false, sharedGUIdata.ToIconStateIX(folder.itemID, serverData.getSSI(new Guid(folder.itemID.ID))), true));
					itemPlusAlarm.Add(new BaseInfoTree(displayPath,
						false, folder.itemID, null, false, sharedGUIdata.ToIconStateIX(folder.itemID, serverData.getSSI(new Guid(folder.itemID.ID))), true));
				}
				else
				{
					items.Add(
						new BaseInfoTree(folder.name,
						false, folder.itemID, new ItemID(ItemType.folder, folder.parentID.ID+":*"), false, sharedGUIdata.ToIconIX(folder.itemID.TypeOfID),false));
					if (folder.itemID.TypeOfID == ItemType.camera)
					{
						// Outside items, devices name the plain server ID as parent rather than
						// the "<server id>:*" folder.
						itemPlusLink.Add(
							new BaseInfoTree(folder.name,
							false, folder.itemID, new ItemID(ItemType.folder, folder.parentID.ID), false, sharedGUIdata.cameraIconIx,false));
					}
					// Only inputs with the virtual input subtype can be picked as events.
					if (folder.itemID.TypeOfID == ItemType.input && folder.itemID.SubType == (int)ItemSubTypePIR.InputVirtual)
					{
						itemPlusEvent.Add(
							new BaseInfoTree(folder.name,
							false, folder.itemID, new ItemID(ItemType.folder, folder.parentID.ID), false, sharedGUIdata.inputIconIx,false));
					}
					if (folder.itemID.TypeOfID == ItemType.input)
					{
						itemPlusAlarm.Add(
							new BaseInfoTree(folder.name,
							false, folder.itemID, new ItemID(ItemType.folder, folder.parentID.ID), false, sharedGUIdata.inputIconIx, false));
						itemPlusAll.Add(
							new BaseInfoTree(folder.name,
							false, folder.itemID, new ItemID(ItemType.folder, folder.parentID.ID), false, sharedGUIdata.inputIconIx,false));
					}
				}
			}

			// Only plug-in items whose type is top level are added, each with its children, by
			// AddPlugInTreeServer.
			foreach (PlugInItem serverItem in serverData.plugInItems.Values)
			{
				PlugInItemTypeDefinition plugIn = serverData.PlugInItemType (serverItem.PlugInType);
				if (plugIn != null && plugIn.TopLevel)
					AddPlugInTreeServer (items, serverItem);
			}

			// Check marks are set on the tree entries before the lists are passed to the
			// drop-downs, so saved selections show as checked; sources, related cameras and events
			// are looked up by ID in hashtables, enable and disable inputs in lists.
			if (validSources != null)
			{
				foreach (BaseInfoTree bit in items)
					if (validSources[bit.itemID.ID] != null)
						bit.checkMark = true;
			}
			if (validLinkSources != null)
			{
				foreach (BaseInfoTree bit in itemPlusLink)
					if (validLinkSources[bit.itemID.ID] != null)
						bit.checkMark = true;
			}
			if (validEvents != null)
			{
				foreach (BaseInfoTree bit in itemPlusEvent)
					if (validEvents[bit.itemID.ID] != null)
						bit.checkMark = true;
			}
			if (alarmEnableList != null)
			{
				foreach (BaseInfoTree bit in itemPlusAlarm)
				{
					if (alarmEnableList.Contains(bit.itemID.ID))
						bit.checkMark = true;
				}
			}
			if (alarmDisableList != null)
			{
				foreach (BaseInfoTree bit in itemPlusAll)
					if (alarmDisableList.Contains(bit.itemID.ID))
						bit.checkMark = true;
			}

			dropDownSource.GrandParent = true;
			dropDownSource.ServerTick = false;
			dropDownSource.GroupTick = true;
			dropDownSource.AutoDeviceCheck = true;
			dropDownSource.setIcons(sharedGUIdata.allIcons);
			dropDownSource.add(items);
			// Checking a source refills the operator list and re-evaluates whether a destination
			// can be chosen.
			dropDownSource.AfterCheck += new EventHandler(cameraSelectChanged);
			this.dropDownSource.DropDownHeight = 300;

			dropDownRelated.GrandParent = true;
			dropDownRelated.ServerTick = false;
			dropDownRelated.GroupTick = false;
			dropDownRelated.setIcons(sharedGUIdata.allIcons);
			dropDownRelated.add(itemPlusLink);
			dropDownRelated.DropDownHeight = 250;
			dropDownRelated.AfterCheck += new EventHandler(cameraSelectChanged);
			// The related drop-down accepts only cameras.
			Hashtable validRelatedSources = new Hashtable();
			validRelatedSources.Add(ItemType.camera, 'C');
			dropDownRelated.SetValidSelections(validRelatedSources);

			dropDownCheckedTreeViewEnable.GrandParent = true;
			dropDownCheckedTreeViewEnable.ServerTick = false;
			dropDownCheckedTreeViewEnable.GroupTick = false;
			dropDownCheckedTreeViewEnable.setIcons(sharedGUIdata.allIcons);
			dropDownCheckedTreeViewEnable.add(itemPlusAlarm);
			dropDownCheckedTreeViewEnable.DropDownHeight = 250;

			// The disable drop-down accepts only inputs.
			Hashtable validAlarmSources = new Hashtable();
			validAlarmSources.Add(ItemType.input, 'I');
			dropDownCheckedTreeViewDisable.SetValidSelections(validAlarmSources);

			dropDownCheckedTreeViewDisable.GrandParent = true;
			dropDownCheckedTreeViewDisable.ServerTick = false;
			dropDownCheckedTreeViewDisable.GroupTick = false;
			dropDownCheckedTreeViewDisable.setIcons(sharedGUIdata.allIcons);
			dropDownCheckedTreeViewDisable.add(itemPlusAll);
			dropDownCheckedTreeViewDisable.DropDownHeight = 250;

			dropDownCheckedTreeViewDisable.SetValidSelections(validAlarmSources);

			if (cad != null)
			{
				textBox1.Text = cad.name;
				textBox2.Text = cad.descr;
				// If the saved message is no longer among the known messages, the combo box stays
				// unselected and the save check on the message field will fail.
				ConfigFilterDetail cfd = (ConfigFilterDetail)temp[cad.msg];
				if (cfd != null)
					comboBoxEventMessage.Text = cfd.ToString();
				comboBoxPriority.Text = sharedGUIdata.PriorityDefinition.PriorityText(cad.priority);

				// Offers the users allowed for the saved sources and selects the saved operator if
				// it is among them.
				fillOperatorList(cad.sources, cad.operators);

				textBoxPrestart.Text = "" + cad.preBuffer;
			}

			{
				// Called directly so the auto-close control and valid source types match the
				// message; it clears the auto-close box, so the saved value is restored only after
				// it.
				msgSelectedIndexChanged(null, null);

				if (cad != null)
					checkBoxAutoClose.Checked = cad.autoClose;

				// The empty entry sorts first and lets the user choose no destination.
				this.comboBoxDestinations.Items.Add("");
				comboBoxDestinations.Sorted = true;

				// With no destinations the combo box is disabled; cameraSelectChanged below can
				// re-enable it.
				if (serverData.videoDestinations.Count == 0)
					comboBoxDestinations.Enabled = false;
				else
				{
					foreach (VideoDestinationDetail destDetail in serverData.videoDestinations)
						comboBoxDestinations.Items.Add(destDetail.name);
				}
				if (cad != null)
					comboBoxDestinations.Text = serverData.getDestinationNameFromGuid(cad.windowId);
			}

			// Runs after destinations are filled, so their enabled state matches the loaded
			// sources; it also refills the operator list, keeping the saved operator because the
			// current text is passed in.
			cameraSelectChanged(null, null);

			dropDownCheckedTreeViewEvents.add(itemPlusEvent);
			dropDownCheckedTreeViewEvents.GrandParent = true;
			dropDownCheckedTreeViewEvents.ServerTick = false;
			dropDownCheckedTreeViewEvents.setIcons(sharedGUIdata.allIcons);
			dropDownCheckedTreeViewEvents.DropDownHeight = 160;

			// adding select image quality options
			this._imageQualityOptions[0] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "ImageQualityFull"), 100);
			this._imageQualityOptions[1] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "ImageQualitySuperHigh"), 101);
			this._imageQualityOptions[2] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "ImageQualityHigh"), 102);
			this._imageQualityOptions[3] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "ImageQualityMedium"), 103);
			this._imageQualityOptions[4] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "ImageQualityLow"), 104);
			// Sets the maximum to 4, replacing the designer's 2; with LargeChange 1 a scroll bar
			// can reach Maximum - LargeChange + 1, which is 4 here, so all five options can be
			// reached.
			this.vScrollBarImageQuality.Maximum = _imageQualityOptions.Length-1;

			// adding select frame rate options
			this._frameRateOptions[0] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "FrameRateUnlimited"), 0);
			this._frameRateOptions[1] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "FrameRateMiddle"), 1);
			this._frameRateOptions[2] = new TaggedItem( sharedGUIdata.stringResourceManager.GetString( "FrameRateLow"), 2);
			// Out-of-range stored values fall back to index 0; for a new alarm _imageQualityIx is
			// still 100 and so becomes 0.
			if (this._frameRateIx < 0 || this._frameRateIx >= this._frameRateOptions.Length)
			{
				_frameRateIx = 0; // assume full (unlimited)
			}
			this.textBoxFrameRate.Text = _frameRateOptions[_frameRateIx].ToString();

			if (_imageQualityIx < 0 || _imageQualityIx >= this._imageQualityOptions.Length)
			{
				_imageQualityIx = 0; // assume full image quality
			}
			this.textBoxImageQuality.Text = _imageQualityOptions[_imageQualityIx].ToString();
		}
		
		// This method fills the Operator/User ComboBox with possible operator/user, depending on the 
		// list of selected sources or related sources		
		private void fillOperatorList(Hashtable sources, string current)
		{
			// Resets the list to the single ALL entry selected; users are added only when no
			// all-servers, all-cameras or all-inputs wildcard is among the sources.
			this.comboBoxOperator.Items.Clear();
			this.comboBoxOperator.Items.Add(VideoOS.Central.ClientControl.Resources.Strings.ALL);
			comboBoxOperator.SelectedIndex = 0;
			if (sources["CameraElement:*"] == null &&
				sources["EngineElement:*"] == null &&
        sources["PIRElement:*"] == null)
			{
				try
				{
					// Any failure while getting the allowed users is shown as an error and leaves
					// just the ALL entry.
					ArrayList users = serverData.getAllowedUserList(sources, false);
					if (users != null)
					{
						int ix;
						foreach (string user in users)
						{
							ix = comboBoxOperator.Items.Add(user);
							// The entry matching current is selected; if none matches, ALL stays
							// selected.
							if (user == current)							
								comboBoxOperator.SelectedIndex = ix;							
						}
					}
					
				}
				catch (Exception ex)
				{
					Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.ERROR, ex, this);
				}
			}
		}


		private void AddPlugInTreeServer (ArrayList items, PlugInItem serverItem)
		{
      // Icon index 1 is the fallback: a missing plug-in type makes the lookup return null, and
      // unboxing null to int throws, which the empty catch absorbs.
      int iconIndex = 1;
      try
      {
        iconIndex = (int)this.sharedGUIdata.PlugInTypeToAllIconIX[serverItem.PlugInType];
      }
      catch
      {
      }
      
      // The server node gets ID "<Id>:*" and each child names that ID as its parent, which nests
      // the children under it in the tree.
      ItemID parentID = new ItemID (ItemType.plugin, serverItem.Id + ":*");
      items.Add (new BaseInfoTree (serverItem.Name, false, parentID, null, false, iconIndex, true));
   
      foreach (PlugInItem childItem in serverItem.Children.Values)
      {
        iconIndex = 1;
        try
        {
          iconIndex = (int)this.sharedGUIdata.PlugInTypeToAllIconIX[childItem.PlugInType];
        }
        catch
        {
        }
         
        items.Add (new BaseInfoTree (childItem.Name, false, new ItemID (ItemType.plugin, childItem.Id), parentID, false, iconIndex, false));
      }
		}

		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		// <summary>
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (AlarmDetailForm));
			this.comboBoxEventMessage = new System.Windows.Forms.ComboBox();
			this.comboBoxOperator = new System.Windows.Forms.ComboBox();
			this.comboBoxPriority = new System.Windows.Forms.ComboBox();
			this.comboBoxDestinations = new System.Windows.Forms.ComboBox();
			this.dropDownRelated = new VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView();
			this.dropDownSource = new VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView();
			this.dropDownCheckedTreeViewEvents = new VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView();
			this.dropDownCheckedTreeViewEnable = new VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView();
			this.dropDownCheckedTreeViewDisable = new VideoOS.Central.ClientControl.Controls.General.DropDownCheckedTreeView();
			this.labelName = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelSource = new System.Windows.Forms.Label();
			this.labelPriority = new System.Windows.Forms.Label();
			this.labelOwner = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.labelRelated = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.vScrollBarFrameRate = new System.Windows.Forms.VScrollBar();
			this.textBoxFrameRate = new System.Windows.Forms.TextBox();
			this.vScrollBarImageQuality = new System.Windows.Forms.VScrollBar();
			this.textBoxImageQuality = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxPrestart = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.checkBoxAutoClose = new System.Windows.Forms.CheckBox();
			this.labelAutoClose = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.radioButtonAlways = new System.Windows.Forms.RadioButton();
			this.radioButtonEvent = new System.Windows.Forms.RadioButton();
			this.radioButtonTimeProfile = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxTimeProfile = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxEventMessage
			// 
			this.comboBoxEventMessage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxEventMessage, "comboBoxEventMessage");
			this.comboBoxEventMessage.Name = "comboBoxEventMessage";
			this.comboBoxEventMessage.Sorted = true;
			this.comboBoxEventMessage.SelectedIndexChanged += new System.EventHandler(this.msgSelectedIndexChanged);
			// 
			// comboBoxOperator
			// 
			this.comboBoxOperator.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxOperator, "comboBoxOperator");
			this.comboBoxOperator.Name = "comboBoxOperator";
			// 
			// comboBoxPriority
			// 
			this.comboBoxPriority.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxPriority, "comboBoxPriority");
			this.comboBoxPriority.Name = "comboBoxPriority";
			// 
			// comboBoxDestinations
			// 
			this.comboBoxDestinations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxDestinations, "comboBoxDestinations");
			this.comboBoxDestinations.Name = "comboBoxDestinations";
			// 
			// dropDownRelated
			// 
			resources.ApplyResources(this.dropDownRelated, "dropDownRelated");
			this.dropDownRelated.Name = "dropDownRelated";
			// 
			// dropDownSource
			// 
			resources.ApplyResources(this.dropDownSource, "dropDownSource");
			this.dropDownSource.Name = "dropDownSource";
			// 
			// dropDownCheckedTreeViewEvents
			// 
			resources.ApplyResources(this.dropDownCheckedTreeViewEvents, "dropDownCheckedTreeViewEvents");
			this.dropDownCheckedTreeViewEvents.Name = "dropDownCheckedTreeViewEvents";
			// 
			// dropDownCheckedTreeViewEnable
			// 
			resources.ApplyResources(this.dropDownCheckedTreeViewEnable, "dropDownCheckedTreeViewEnable");
			this.dropDownCheckedTreeViewEnable.Name = "dropDownCheckedTreeViewEnable";
			// 
			// dropDownCheckedTreeViewDisable
			// 
			resources.ApplyResources(this.dropDownCheckedTreeViewDisable, "dropDownCheckedTreeViewDisable");
			this.dropDownCheckedTreeViewDisable.Name = "dropDownCheckedTreeViewDisable";
			// 
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// labelSource
			// 
			resources.ApplyResources(this.labelSource, "labelSource");
			this.labelSource.Name = "labelSource";
			// 
			// labelPriority
			// 
			resources.ApplyResources(this.labelPriority, "labelPriority");
			this.labelPriority.Name = "labelPriority";
			// 
			// labelOwner
			// 
			resources.ApplyResources(this.labelOwner, "labelOwner");
			this.labelOwner.Name = "labelOwner";
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.Name = "textBox1";
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.groupBox1.Controls.Add(this.textBox2);
			this.groupBox1.Controls.Add(this.labelDescription);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Controls.Add(this.labelName);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// textBox2
			// 
			resources.ApplyResources(this.textBox2, "textBox2");
			this.textBox2.Name = "textBox2";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.dropDownRelated);
			this.groupBox2.Controls.Add(this.labelRelated);
			this.groupBox2.Controls.Add(this.comboBoxEventMessage);
			this.groupBox2.Controls.Add(this.labelMessage);
			this.groupBox2.Controls.Add(this.labelSource);
			this.groupBox2.Controls.Add(this.dropDownSource);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// labelRelated
			// 
			resources.ApplyResources(this.labelRelated, "labelRelated");
			this.labelRelated.Name = "labelRelated";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.comboBoxOperator);
			this.groupBox3.Controls.Add(this.comboBoxPriority);
			this.groupBox3.Controls.Add(this.labelPriority);
			this.groupBox3.Controls.Add(this.labelOwner);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// buttonSave
			// 
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Click += new System.EventHandler(this.clickSave);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.clickCancel);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.vScrollBarFrameRate);
			this.groupBox4.Controls.Add(this.textBoxFrameRate);
			this.groupBox4.Controls.Add(this.vScrollBarImageQuality);
			this.groupBox4.Controls.Add(this.textBoxImageQuality);
			this.groupBox4.Controls.Add(this.label7);
			this.groupBox4.Controls.Add(this.label6);
			this.groupBox4.Controls.Add(this.dropDownCheckedTreeViewEvents);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.textBoxPrestart);
			this.groupBox4.Controls.Add(this.label2);
			this.groupBox4.Controls.Add(this.comboBoxDestinations);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.checkBoxAutoClose);
			this.groupBox4.Controls.Add(this.labelAutoClose);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// vScrollBarFrameRate
			// 
			resources.ApplyResources(this.vScrollBarFrameRate, "vScrollBarFrameRate");
			this.vScrollBarFrameRate.LargeChange = 1;
			this.vScrollBarFrameRate.Maximum = 2;
			this.vScrollBarFrameRate.Name = "vScrollBarFrameRate";
			this.vScrollBarFrameRate.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollFrameRate);
			// 
			// textBoxFrameRate
			// 
			this.textBoxFrameRate.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.textBoxFrameRate, "textBoxFrameRate");
			this.textBoxFrameRate.Name = "textBoxFrameRate";
			this.textBoxFrameRate.ReadOnly = true;
			// 
			// vScrollBarImageQuality
			// 
			resources.ApplyResources(this.vScrollBarImageQuality, "vScrollBarImageQuality");
			this.vScrollBarImageQuality.LargeChange = 1;
			this.vScrollBarImageQuality.Maximum = 2;
			this.vScrollBarImageQuality.Name = "vScrollBarImageQuality";
			this.vScrollBarImageQuality.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollImageQuality);
			// 
			// textBoxImageQuality
			// 
			this.textBoxImageQuality.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.textBoxImageQuality, "textBoxImageQuality");
			this.textBoxImageQuality.Name = "textBoxImageQuality";
			this.textBoxImageQuality.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxPrestart
			// 
			resources.ApplyResources(this.textBoxPrestart, "textBoxPrestart");
			this.textBoxPrestart.Name = "textBoxPrestart";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// checkBoxAutoClose
			// 
			resources.ApplyResources(this.checkBoxAutoClose, "checkBoxAutoClose");
			this.checkBoxAutoClose.Name = "checkBoxAutoClose";
			// 
			// labelAutoClose
			// 
			resources.ApplyResources(this.labelAutoClose, "labelAutoClose");
			this.labelAutoClose.Name = "labelAutoClose";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.dropDownCheckedTreeViewDisable);
			this.groupBox5.Controls.Add(this.dropDownCheckedTreeViewEnable);
			this.groupBox5.Controls.Add(this.radioButtonAlways);
			this.groupBox5.Controls.Add(this.radioButtonEvent);
			this.groupBox5.Controls.Add(this.radioButtonTimeProfile);
			this.groupBox5.Controls.Add(this.label5);
			this.groupBox5.Controls.Add(this.comboBoxTimeProfile);
			this.groupBox5.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// radioButtonAlways
			// 
			resources.ApplyResources(this.radioButtonAlways, "radioButtonAlways");
			this.radioButtonAlways.Checked = true;
			this.radioButtonAlways.Name = "radioButtonAlways";
			this.radioButtonAlways.TabStop = true;
			this.radioButtonAlways.UseVisualStyleBackColor = true;
			this.radioButtonAlways.CheckedChanged += new System.EventHandler(this.OnEnabledSelectionChanged);
			// 
			// radioButtonEvent
			// 
			resources.ApplyResources(this.radioButtonEvent, "radioButtonEvent");
			this.radioButtonEvent.Name = "radioButtonEvent";
			this.radioButtonEvent.TabStop = true;
			this.radioButtonEvent.UseVisualStyleBackColor = true;
			this.radioButtonEvent.CheckedChanged += new System.EventHandler(this.OnEnabledSelectionChanged);
			// 
			// radioButtonTimeProfile
			// 
			resources.ApplyResources(this.radioButtonTimeProfile, "radioButtonTimeProfile");
			this.radioButtonTimeProfile.Name = "radioButtonTimeProfile";
			this.radioButtonTimeProfile.TabStop = true;
			this.radioButtonTimeProfile.UseVisualStyleBackColor = true;
			this.radioButtonTimeProfile.CheckedChanged += new System.EventHandler(this.OnEnabledSelectionChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// comboBoxTimeProfile
			// 
			this.comboBoxTimeProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxTimeProfile, "comboBoxTimeProfile");
			this.comboBoxTimeProfile.Name = "comboBoxTimeProfile";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// AlarmDetailForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "AlarmDetailForm";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void cameraSelectChanged(object sender, System.EventArgs e)
		{
			// Destinations are disabled first and enabled only when a selected source is a camera
			// or a wildcard other than all-servers and all-inputs; for example "CameraElement:*"
			// or a "<server id>:*" folder qualifies.
			Hashtable source = dropDownSource.getSelectedListHashId();

			comboBoxDestinations.Enabled = false;
			if (source != null)
			{
				// Passing the current text keeps the chosen operator selected after the refill
				// when the new user list still contains it.
				string currentSelection = this.comboBoxOperator.Text;
				fillOperatorList(source, currentSelection);
				foreach (string guid in source.Keys)
				{
					if (serverData.isCamera(guid) || (guid.EndsWith(":*") && 
						guid != "EngineElement:*" &&
            guid != "PIRElement:*"))
					{
						comboBoxDestinations.Enabled = true;
						return;
					}
				}
				{
					// Reached only when no source qualified; a related camera is then enough to
					// enable destinations.
					Hashtable related = dropDownRelated.getSelectedListHashId();
					foreach (string guid in related.Keys)
					{
						if (serverData.isCamera(guid))
						{
							comboBoxDestinations.Enabled = true;
							return;
						}
					}
				}
			}
		}

		private void msgSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Auto-close starts cleared and disabled and is enabled only when the chosen message
			// has a closing message, whose text becomes the check box label.
			checkBoxAutoClose.Checked = false;
			checkBoxAutoClose.Text = "";
			checkBoxAutoClose.Enabled = false;
			labelAutoClose.Enabled = false;
			ConfigFilterDetail cfd = (ConfigFilterDetail)comboBoxEventMessage.SelectedItem;			
			if (cfd != null)
			{
				if (cfd.msgClose.Length > 0)
				{
					checkBoxAutoClose.Text = cfd.msgClose;
					checkBoxAutoClose.Enabled = true;
					labelAutoClose.Enabled = true;
				}
				Hashtable validSources = new Hashtable();
				if (cfd.sources.IndexOf('S') > -1)
					validSources.Add(ItemType.server, 'S');
				if (cfd.sources.IndexOf('I') > -1)
					validSources.Add(ItemType.input, 'I');
				if (cfd.sources.IndexOf('C') > -1)
					validSources.Add(ItemType.camera, 'C');
        if (cfd.sources.IndexOf('O') > -1)
          validSources.Add(ItemType.output, 'O');
				if (cfd.sources.IndexOf('P') > -1)
					validSources.Add(ItemType.plugin, 'P');
				dropDownSource.SetValidSelections(validSources);
				// Servers can be ticked only when servers or plug-ins are valid sources, since
				// plug-in top nodes sit at the server level of the tree.
				dropDownSource.ServerTick = validSources[ItemType.server] != null || validSources[ItemType.plugin] != null;
				// An empty name is filled with the message text; a name the user already typed is
				// kept.
				if (textBox1.Text == "")
					textBox1.Text = cfd.msg;
			}
		}

		private void onHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Reacts to whichever radio button raised CheckedChanged, whether it became checked or
		/// unchecked: Always disables the time profile and both input drop-downs, Event enables
		/// only the input drop-downs, TimeProfile enables only the time profile combo.
		/// </summary>
		private void OnEnabledSelectionChanged(object sender, System.EventArgs e)
		{
			if (sender == radioButtonAlways)
			{
				comboBoxTimeProfile.Enabled = false;
				dropDownCheckedTreeViewEnable.Enabled = false;
				dropDownCheckedTreeViewDisable.Enabled = false;
			}
			if (sender == radioButtonEvent)
			{
				comboBoxTimeProfile.Enabled = false;
				dropDownCheckedTreeViewEnable.Enabled = true;
				dropDownCheckedTreeViewDisable.Enabled = true;
			}
			if (sender == radioButtonTimeProfile)
			{
				comboBoxTimeProfile.Enabled = true;
				dropDownCheckedTreeViewEnable.Enabled = false;
				dropDownCheckedTreeViewDisable.Enabled = false;
			}
		}

		private void OnScrollFrameRate(object sender, ScrollEventArgs e)
		{
			// Stores the new scroll position as the frame rate index and shows that option's text.
			if (e.NewValue >= 0 && e.NewValue <= this._frameRateOptions.Length)
			{
				this._frameRateIx = e.NewValue;
				this.textBoxFrameRate.Text = this._frameRateOptions[_frameRateIx].ToString();
			}
		}

		private void OnScrollImageQuality(object sender, ScrollEventArgs e)
		{
			// Stores the new scroll position as the image quality index and shows that option's
			// text.
			if (e.NewValue >= 0 && e.NewValue <= this._imageQualityOptions.Length)
			{
				this._imageQualityIx = e.NewValue;
				this.textBoxImageQuality.Text = this._imageQualityOptions[_imageQualityIx].ToString();
			}
		}
		
		internal void clickCancel(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		internal void clickSave(object sender, System.EventArgs e)
		{
			// Any exception while parsing the prestart text as a base-10 integer marks it as
			// invalid.
			int prestart = 0;
			bool isprestart = false;
			try
			{
				prestart = Convert.ToInt32(textBoxPrestart.Text, 10);
				isprestart = true;
			}
			catch (Exception)
			{
				isprestart = false;
			}
			String errorMessage = "";

			Hashtable source = dropDownSource.getSelectedListHashId();
			Hashtable related = dropDownRelated.getSelectedListHashId();
			Hashtable events = dropDownCheckedTreeViewEvents.getSelectedHashtable();

			// Each failing check overwrites errorMessage, so when several fields are wrong only
			// the last failing one in this order is reported; the prestart check wins over all
			// others.
			if (related.Count > 9)
				errorMessage = labelRelated.Text.Trim(':') + " " + VideoOS.Central.ClientControl.Resources.Strings.AlarmDetailError_MoreThan9;
			if (comboBoxOperator.SelectedIndex == -1)
        errorMessage = labelOwner.Text.Trim(':');
			if (comboBoxPriority.SelectedIndex == -1)
        errorMessage = labelPriority.Text.Trim(':');
			if (source == null || source.Count == 0)
				errorMessage = labelSource.Text.Trim(':');
			if (comboBoxEventMessage.SelectedIndex == -1)
        errorMessage = labelMessage.Text.Trim(':');
      if (textBox2.Text.Length > 900)
        errorMessage = labelDescription.Text.Trim(':') + VideoOS.Central.ClientControl.Resources.Strings.AlarmDetailError_MoreThan900;
      if (textBox1.Text.Length == 0)
        errorMessage = labelName.Text.Trim(':');
			// A name counts as duplicate when another alarm with a different id has it; for a
			// copy, this.id is -1, so every alarm with the same name counts.
			if (DuplicateAlarmName(textBox1.Text, id))
				errorMessage = labelName.Text.Trim(':') + " - " + VideoOS.Central.ClientControl.Resources.Strings.DUPLICATENAME;
			if (!isprestart)
        errorMessage = label2.Text.Trim(':') + " - " + VideoOS.Central.ClientControl.Resources.Strings.InvalidInteger;

			if (errorMessage != "")
			{
				Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.ERROR, VideoOS.Central.ClientControl.Resources.Strings.AlarmDetailError_CheckField + " "  + errorMessage, this);
				return;
			}
			
			String listGUID = "";
			Guid videoListGuid = Guid.Empty;
			System.Collections.Generic.List<String> alarmEnableList = new System.Collections.Generic.List<String>();
			System.Collections.Generic.List<String> alarmDisableList = new System.Collections.Generic.List<String>();

			ConfigAlarmDetail.EnableRule enableRule = ConfigAlarmDetail.EnableRule.Always;
			if (radioButtonAlways.Checked)
				enableRule = ConfigAlarmDetail.EnableRule.Always;
			else if (radioButtonTimeProfile.Checked)
			{
				// If the selected time profile cannot be read, the exception is swallowed and the
				// rule stays Always.
				try
				{
					videoListGuid = ((TimeProfile)comboBoxTimeProfile.SelectedItem).Id;
					enableRule = ConfigAlarmDetail.EnableRule.TimeProfile;
				}
				catch (Exception)
				{
				}
			}
			else if (radioButtonEvent.Checked)
			{
				ArrayList bitsAlarmEnable = dropDownCheckedTreeViewEnable.getSelectedList();
				foreach (BaseInfoTree bit in bitsAlarmEnable)
					alarmEnableList.Add(bit.itemID.ID);
				ArrayList bitsAlarmDisable = dropDownCheckedTreeViewDisable.getSelectedList();
				foreach (BaseInfoTree bit in bitsAlarmDisable)
					alarmDisableList.Add(bit.itemID.ID);
				enableRule = ConfigAlarmDetail.EnableRule.EventTriggered;
				// An event-triggered alarm needs at least one enable input and at least one
				// disable input; otherwise nothing is saved and the dialog stays open.
				if (alarmEnableList.Count == 0 || alarmDisableList.Count == 0)
				{
					Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.ERROR, VideoOS.Central.ClientControl.Resources.Strings.AlarmDetailError_DefineEnableDisable, this);
					return;
				}
			}

			// Turns the indices back into stored values through the option tags; image quality
			// index 2 saves 102, frame rate index 1 saves 1.
			int frameRate = (int)this._frameRateOptions[this._frameRateIx].Tag;
			int imageQuality = (int)this._imageQualityOptions[this._imageQualityIx].Tag;

			// Priority is the combo index plus one, matching the list that starts at priority 1.
			ConfigAlarmDetail cad = new VideoOS.Central.Shared.Command.ConfigAlarmDetail(id, textBox1.Text, textBox2.Text,
				((ConfigFilterDetail)comboBoxEventMessage.SelectedItem).msg,
				source, related, comboBoxPriority.SelectedIndex+1, 
				(string)comboBoxOperator.SelectedItem, 
				checkBoxAutoClose.Checked, 
				serverData.getDestinationGuidFromName((string)comboBoxDestinations.SelectedItem),
				prestart, listGUID, group, videoListGuid,
				events, alarmEnableList, alarmDisableList, enableRule, imageQuality, frameRate);
    
			serverData.saveObject("", typeof(ConfigAlarmDetail), cad);

			// DialogResult OK is set only after saveObject returns.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private bool DuplicateAlarmName(String newName, int newId)
		{
			if (serverData.configAlarmDetails != null)
			{
				// Compares names exactly, case included, against every alarm known to serverData;
				// a null list means no duplicates.
				foreach (ConfigAlarmDetail cad in serverData.configAlarmDetails)
				{
					if (cad.name == newName && cad.id != newId)
						return true;
				}
			}
			return false;
		}
	}
}
