/*
 * Shows status messages from one or more cached service states, with one list per index. The lists
 * sit in tabs when there is more than one index and directly in the content panel otherwise. Each
 * list is filled on Load. It is refreshed whenever UpdateState is called from any thread with an
 * update for StatusMessageState. The refresh runs on the UI thread and adds only entries newer
 * than the last sequence number seen for that list. The manager passed in supplies the cached
 * state for each index and is told when the form closes.
 */
namespace VideoOS.Common.Controls
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using VideoOS.Common.Integration.ServiceController;
	using System.Text;
	using System.Windows.Forms;

    public class StatusMessagesForm : Form
	{
		/// <summary>
		/// These delegate types let Invoke run the private handlers on the UI thread.
		/// </summary>
		private delegate void StateInvalidatedInternalDelegate(StateInvalidatedEventArgs e);

		private delegate void StateUpdatedInternalDelegate(StateUpdatedEventArgs e);

		private delegate void CloseFormCallback();

		private TabControl _tabControl = new TabControl();
		/// <summary>
		/// Holds a start time per list, compared with each cached state's start time to decide
		/// whether that list must be cleared.
		/// </summary>
		private DateTime[] sessionStartTime;
		/// <summary>
		/// Holds the highest sequence number already inserted into each list; it is reset to 0 when
		/// that list is cleared.
		/// </summary>
		private int[] lastSequenceNumber;
		private ListView[] _listViewMessages;

		private IStatusMessagesFormManager _main;

		private IContainer components;
		private Panel contentPanel;
		private Button buttonClose;
		private ToolStrip toolStrip1;
		private ToolStripButton btnCopy;
		private ToolStripButton btnAdvanced;
		private Panel panel1;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusMessagesForm"/> class with the specified main items and tab count.
		/// </summary>
		/// <param name="main">The main items.</param>
		/// <param name="tabCount">The tab count.</param>
		public StatusMessagesForm(IStatusMessagesFormManager main, int tabCount)
		{
			// The arrays must exist before the content panel builds its lists, because the lists
			// are indexed the same way.
			_main = main;
			sessionStartTime = new DateTime[tabCount];
			lastSequenceNumber = new int[tabCount];
			InitializeComponent();
			InitializeContentPanel(tabCount);
		}

		/// <summary>
		/// Closes the form.
		/// </summary>
		public void CloseForm()
		{
			// Close must run on the UI thread; from another thread the call re-enters itself
			// through Invoke and then takes the else branch.
			if (InvokeRequired)
			{
				Invoke(new CloseFormCallback(CloseForm));
			}
			else
			{
				Close();
			}
		}

		/// <summary>
		/// Updates the given state with the given event arguments.
		/// </summary>
		/// <param name="e">The event arguments for the updated.</param>
		public void UpdateState(StateUpdatedEventArgs e)
		{
			// Invoke blocks the calling thread until the UI thread has applied the update; any
			// exception from Invoke or from the update is swallowed, so the caller is not
			// interrupted.
			try
			{
				Invoke(new StateUpdatedInternalDelegate(UpdateStateInternal), new object[] {
		        e});
			}
			catch (Exception)
			{
				// ignore
			}
		}

		private void InitializeContentPanel(int tabCount)
		{
			_listViewMessages = new ListView[tabCount];

			_tabControl.SelectedIndex = 0;

			// With more than one index, each list gets its own tab page; otherwise a single list
			// goes straight into the content panel and the tab control is never added.
			if (tabCount > 1)
			{
				_tabControl.SuspendLayout();
				_tabControl.Dock = DockStyle.Fill;

				for (int i = 0; i < tabCount; i++)
				{
					TabPage tabPage = new TabPage();
					_tabControl.Controls.Add(tabPage);
					tabPage.SuspendLayout();

					ListView listViewMessages = CreateNewMessagesList();
					listViewMessages.Dock = DockStyle.Fill;
					_listViewMessages[i] = listViewMessages;
					tabPage.Controls.Add(listViewMessages);

					tabPage.Name = "tabPage" + i.ToString(CultureInfo.InvariantCulture);
					// The resource text is formatted with i + 1, so the first tab shows number 1.
					tabPage.Text = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.StatusMessagesFormTabPageName, i + 1);
					tabPage.UseVisualStyleBackColor = true;

					tabPage.ResumeLayout(false);
				}
				contentPanel.Controls.Add(_tabControl);
				_tabControl.ResumeLayout(false);
			}
			else
			{
				ListView listViewMessages = CreateNewMessagesList();
				listViewMessages.Dock = DockStyle.Fill;
				_listViewMessages[0] = listViewMessages;
				contentPanel.Controls.Add(listViewMessages);
			}
		}

		private ListView CreateNewMessagesList()
		{
			var listViewMessages = new ListView();
			ColumnHeader columnTime = new ColumnHeader();
			ColumnHeader columnMessage = new ColumnHeader();
			columnTime.Text = Properties.Resources.StatusMessagesFormTimeColumn;
			columnTime.Width = 117;
			columnMessage.Text = Properties.Resources.StatusMessagesFormMessageColumn;
			columnMessage.Width = 391;
			listViewMessages.Columns.AddRange(new[] { columnTime, columnMessage });
			listViewMessages.Dock = DockStyle.Fill;
			listViewMessages.FullRowSelect = true;
			listViewMessages.Name = "listViewMessages";
			listViewMessages.UseCompatibleStateImageBehavior = false;
			listViewMessages.View = View.Details;
            listViewMessages.HideSelection = false;
			listViewMessages.KeyUp += KeyUpHandler;
			// Double-clicking opens the first selected row in the detail dialog.
			listViewMessages.MouseDoubleClick += delegate { ShowSelectedStatusMessage(listViewMessages); };
			AddContextMenu(listViewMessages);

			return listViewMessages;
		}

		private void AddContextMenu(ListView listView)
		{
			var contextMenu = new ContextMenu();
			listView.ContextMenu = contextMenu;
			var mnuItemDetails = new MenuItem();
			var mnuItemCopyToClipboard = new MenuItem();

			mnuItemDetails.Text = Properties.Resources.StatusMessagesFormMenuItemDetails;
			mnuItemCopyToClipboard.Text = Properties.Resources.StatusMessagesFormMenuItemCopyToClipboard;

			contextMenu.MenuItems.Add(mnuItemDetails);
			contextMenu.MenuItems.Add(mnuItemCopyToClipboard);
			
			// Popup checks the selection each time the menu opens: Details needs exactly one
			// selected row, and Copy needs at least one.
			contextMenu.Popup += delegate
			{
				contextMenu.MenuItems[mnuItemDetails.Index].Enabled = listView.SelectedItems.Count == 1;                
				contextMenu.MenuItems[mnuItemCopyToClipboard.Index].Enabled = listView.SelectedItems.Count > 0;
			};

			mnuItemDetails.Click += delegate
			{
			    ShowSelectedStatusMessage(listView);
			};
			
			mnuItemCopyToClipboard.Click += delegate
			{
				CopyToClipboard(listView);
			};
		}

		private void ShowSelectedStatusMessage(ListView listView)
		{
		    // Only the first selected row is used; its time and message columns go to a modal
		    // dialog owned by this form.
		    if (listView.SelectedItems.Count > 0)
			    new SingleStatusMessageForm(listView.SelectedItems[0].SubItems[0].Text, listView.SelectedItems[0].SubItems[1].Text).ShowDialog(this);
		}

		private void StatusMessageForm_Load(object sender, EventArgs e)
		{
			UpdateStatusMessageStateInternal();
		}

		/// <summary>
		/// Updates for any other object type are ignored.
		/// </summary>
		private void UpdateStateInternal(StateUpdatedEventArgs e)
		{
			if (e.ObjectType == typeof(StatusMessageState))
			{
				UpdateStatusMessageStateInternal();
			}
		}

		private void UpdateStatusMessageStateInternal()
		{
			// List i reads the manager's cached state for index i, which matches the order of the
			// tabs.
			for (int listViewIndex = 0; listViewIndex < _listViewMessages.Length; listViewIndex++)
			{
				ListView listViewMessages = _listViewMessages[listViewIndex];
				try
				{
					// BeginUpdate suppresses redraws during the bulk changes, and the finally
					// makes sure EndUpdate runs even when reading the state throws.
					listViewMessages.BeginUpdate();

					CachedServiceState cachedState = _main.GetCachedState(listViewIndex);
					StatusMessageState statusMessageState = cachedState.StatusMessageState;
					// The queue is read under the cached state's SyncRoot, so another thread
					// holding that lock cannot change it while it is enumerated.
					lock (cachedState.SyncRoot)
					{
						// The list is rebuilt when the start time differs from the stored one or
						// when the queue holds fewer entries than the list shows; resetting the
						// sequence number lets every queued entry be inserted again.
						if (sessionStartTime[listViewIndex] != statusMessageState.StartTime || statusMessageState.MessageQueue.Count < listViewMessages.Items.Count)
						{
							listViewMessages.Items.Clear();

							lastSequenceNumber[listViewIndex] = 0;
						}

						foreach (MessageEntry messageEntry in statusMessageState.MessageQueue)
						{
							// Only entries above the last seen sequence number are added. For
							// example, with last 5 and queue numbers 4 to 8, entries 6, 7 and 8
							// are inserted and last becomes 8.
							if (lastSequenceNumber[listViewIndex] < messageEntry.SequenceNumber)
							{
								lastSequenceNumber[listViewIndex] = messageEntry.SequenceNumber;

								// Each new row goes to the top, so later-enumerated entries appear
								// above earlier ones.
								listViewMessages.Items.Insert(0, new ListViewItem(new[] { messageEntry.Timestamp.ToString(CultureInfo.InvariantCulture), messageEntry.Message.ToString() }));

								// Rows beyond MaxSize are dropped from the bottom, the end
								// farthest from new inserts; with MaxSize 100 and 101 rows, the
								// last row is removed.
								while (listViewMessages.Items.Count > statusMessageState.MaxSize)
								{
									listViewMessages.Items.RemoveAt(listViewMessages.Items.Count - 1);
								}
							}
						}
					}
				}
				finally
				{
					listViewMessages.EndUpdate();
				}
			}
		}

		private void StatusMessageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Tells the manager the form is closing, whether it was closed by the button, by
			// CloseForm or by the window frame.
			_main.FormClosing();
		}
		
		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void KeyUpHandler(object sender, KeyEventArgs e)
		{
			// Ctrl+C and Ctrl+Insert both copy. The form also routes its own KeyUp here; then
			// sender is not a ListView, so the copy returns at once.
			if ((e.KeyCode == Keys.Insert && e.Control) || (e.KeyCode == Keys.C && e.Control))
			{
				CopyToClipboard(sender as ListView);
			}
		}

		private static void CopyToClipboard(ListView listView)
		{
			// With no list or no selection, the method returns before touching the clipboard.
			if (listView == null || listView.SelectedItems.Count <= 0) 
                return;
			
			StringBuilder stringBuilder = new StringBuilder();
				
			foreach (ListViewItem item in listView.SelectedItems)
			{
				// Each selected row becomes one line made of the time column, a space and the
				// message column.
				stringBuilder.Append(item.Text);
				stringBuilder.Append(" ");
				stringBuilder.Append(item.SubItems[1].Text);
				stringBuilder.AppendLine();
			}
				
			Clipboard.SetText(stringBuilder.ToString());
		}

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            // The selected tab index is used only when it falls within the list array.
            if (_listViewMessages.Length - 1 >= _tabControl.SelectedIndex)
                ShowSelectedStatusMessage(_listViewMessages[_tabControl.SelectedIndex]);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (_listViewMessages.Length - 1 >= _tabControl.SelectedIndex)
                CopyToClipboard(_listViewMessages[_tabControl.SelectedIndex]);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout, texts and images come from the form's resources; the Load, FormClosing and KeyUp
		/// handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusMessagesForm));
			contentPanel = new Panel();
			buttonClose = new Button();
			toolStrip1 = new ToolStrip();
			btnCopy = new ToolStripButton();
			btnAdvanced = new ToolStripButton();
			panel1 = new Panel();
			toolStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// contentPanel
			// 
			resources.ApplyResources(contentPanel, "contentPanel");
			contentPanel.Name = "contentPanel";
			// 
			// buttonClose
			// 
			resources.ApplyResources(buttonClose, "buttonClose");
			buttonClose.Name = "buttonClose";
			buttonClose.Click += buttonClose_Click;
			// 
			// toolStrip1
			// 
			toolStrip1.AllowMerge = false;
			resources.ApplyResources(toolStrip1, "toolStrip1");
			toolStrip1.CanOverflow = false;
			toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new ToolStripItem[] { btnCopy, btnAdvanced });
			toolStrip1.Name = "toolStrip1";
			toolStrip1.RenderMode = ToolStripRenderMode.System;
			toolStrip1.TabStop = true;
			// 
			// btnCopy
			// 
			btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(btnCopy, "btnCopy");
			btnCopy.Name = "btnCopy";
			btnCopy.Click += btnCopy_Click;
			// 
			// btnAdvanced
			// 
			btnAdvanced.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(btnAdvanced, "btnAdvanced");
			btnAdvanced.Name = "btnAdvanced";
			btnAdvanced.Click += btnAdvanced_Click;
			// 
			// panel1
			// 
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// StatusMessagesForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panel1);
			Controls.Add(toolStrip1);
			Controls.Add(contentPanel);
			Controls.Add(buttonClose);
			Name = "StatusMessagesForm";
			FormClosing += StatusMessageForm_FormClosing;
			Load += StatusMessageForm_Load;
			KeyUp += KeyUpHandler;
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
