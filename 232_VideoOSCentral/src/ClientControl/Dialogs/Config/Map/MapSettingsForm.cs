/*
 * Dialog for map display settings, which also manages the background images stored on the server.
 * The constructor copies a GeneralSettings object into the controls and lists image names from
 * ServerData. OK runs fillSettings, which writes the controls back into generalSettings before
 * closing, so the caller reads that field after an OK result. Loading and deleting images go to
 * the ServerData singleton at once, whether or not the dialog later ends with OK or Cancel, and
 * each rebuilds the list from the server afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Command;

using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Map
{
	public class MapSettingsForm : Form
	{
		private GroupBox groupBox3;
		private CheckBox checkBoxAnimatedOperationErrors;
		private CheckBox checkBoxAnimatedAlarms;
		private Label label11;
		private TextBox textBoxItemFont;
        private Label label5;
        private Label label6;
		private ComboBox comboBoxTrans;
		private Button buttonCancel;
		private Button buttonOK;
		private FontDialog fontDialog1;
		/// <summary>
		/// Font currently chosen; it is replaced through the font dialog and saved into the
		/// settings on OK.
		/// </summary>
		private System.Drawing.Font textFont;
		private GroupBox groupBox1;
        private ListBox listBox1;
		private SharedGUIdata sharedGUIdata;
		private Button buttonEdit;
        private Button buttonLoad;
        private Button buttonDelete;
        private OpenFileDialog file = new OpenFileDialog();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MapSettingsForm(GeneralSettings gs, SharedGUIdata sharedGUIdata)
		{
			InitializeComponent();
			this.sharedGUIdata = sharedGUIdata;
			Tag = new ControlTag(ControlTag.ControlTagEnum.MapSettingsForm);

			generalSettings = gs;
			
			checkBoxAnimatedAlarms.Checked = gs.animatedAlarms;
			checkBoxAnimatedOperationErrors.Checked = gs.animatedOperationalErrors;

			FontStyle fs = FontStyle.Regular;
			// The stored style is the FontStyle enum text that fillSettings writes, such as "Bold,
			// Italic", so matching substrings rebuilds the flags.
			if(gs.fontStyle.IndexOf("Bold")!=-1)
				fs|=FontStyle.Bold;
			if(gs.fontStyle.IndexOf("Underline")!=-1)
				fs|=FontStyle.Underline;
			if(gs.fontStyle.IndexOf("Italic")!=-1)
				fs|=FontStyle.Italic;
			// An unusable name or size makes the Font constructor throw, and the form then falls
			// back to Arial 8.
			try
			{
				textFont = new Font(gs.fontName,gs.fontSize,fs);
			}
			catch(Exception) {textFont = new System.Drawing.Font("Arial", 8);}

			textBoxItemFont.Text = textFont.Name;
			textBoxItemFont.Font = textFont;
            // Offers 0 to 100 in steps of 10, eleven entries; the stored value is then set as
            // text, so a value off that grid still shows.
            for (int i = 0; i <= 100; i += 10)
                comboBoxTrans.Items.Add("" + i);
            comboBoxTrans.Text = "" + gs.transperantTextBackground;

            ArrayList backGrounds = ServerData.getInstance().getImages();
            foreach (string imName in backGrounds)
            {
                listBox1.Items.Add(imName);
            }

            file.InitialDirectory = "c:\\";
            file.Filter = "image files (*.gif)|Jpeg files *.jpg|All files (*.*)|*.*";
            file.FilterIndex = 2;
            file.RestoreDirectory = true;
		}
		public GeneralSettings generalSettings;
		private void keyPress(object sender, KeyPressEventArgs e)
		{
			// Character 27 is Escape.
			if(e.KeyChar==((char)27))
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		private void cancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		private void OKClick(object sender, EventArgs e)
		{
			// A false result keeps the dialog open with DialogResult unset.
			if(!fillSettings())
				return;
			DialogResult = DialogResult.OK;
			Close();
		}
		private bool fillSettings()
		{
			generalSettings.fontName = textFont.Name;
			generalSettings.fontSize = textFont.Size;
			generalSettings.fontStyle = textFont.Style + "";
			generalSettings.animatedAlarms = checkBoxAnimatedAlarms.Checked;
			generalSettings.animatedOperationalErrors = checkBoxAnimatedOperationErrors.Checked;

            try
            {
                // Typed text that is not an integer saves 0 rather than failing the dialog.
                generalSettings.transperantTextBackground = int.Parse(comboBoxTrans.Text);
            }
            catch (Exception)
            {
                generalSettings.transperantTextBackground = 0;
            }

			return true;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapSettingsForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxAnimatedOperationErrors = new System.Windows.Forms.CheckBox();
            this.checkBoxAnimatedAlarms = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.textBoxItemFont = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxTrans = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxAnimatedOperationErrors);
            this.groupBox3.Controls.Add(this.checkBoxAnimatedAlarms);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.buttonEdit);
            this.groupBox3.Controls.Add(this.textBoxItemFont);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.comboBoxTrans);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // checkBoxAnimatedOperationErrors
            // 
            resources.ApplyResources(this.checkBoxAnimatedOperationErrors, "checkBoxAnimatedOperationErrors");
            this.checkBoxAnimatedOperationErrors.Name = "checkBoxAnimatedOperationErrors";
            // 
            // checkBoxAnimatedAlarms
            // 
            resources.ApplyResources(this.checkBoxAnimatedAlarms, "checkBoxAnimatedAlarms");
            this.checkBoxAnimatedAlarms.Name = "checkBoxAnimatedAlarms";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.textFont_Click);
            // 
            // textBoxItemFont
            // 
            this.textBoxItemFont.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.textBoxItemFont, "textBoxItemFont");
            this.textBoxItemFont.Name = "textBoxItemFont";
            this.textBoxItemFont.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // comboBoxTrans
            // 
            resources.ApplyResources(this.comboBoxTrans, "comboBoxTrans");
            this.comboBoxTrans.Name = "comboBoxTrans";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.cancelClick);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.OKClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonLoad);
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.Controls.Add(this.buttonDelete);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonLoad
            // 
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Click += new System.EventHandler(this.backgroundImageConfig);
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.clickDeleteFile);
            // 
            // MapSettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MapSettingsForm";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void onHelp(object sender, HelpEventArgs hlpevent)
		{
			// Marking the event handled stops the help request from passing on to parent controls
			// after the shared help handler has run.
			sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}

		private void textFont_Click(object sender, EventArgs e)
		{
			// Seeding the dialog with the current font makes it open on the existing choice;
			// Cancel leaves textFont unchanged.
			fontDialog1.Font = textFont;
			if ( fontDialog1.ShowDialog() == DialogResult.OK )
			{
				textFont = fontDialog1.Font;
				textBoxItemFont.Text = textFont.Name;
				textBoxItemFont.Font = textFont;
			}
		}
        public void backgroundImageConfig(object server, EventArgs e)
        {
            // A SocketException from the server ends the whole operation silently; files already
            // saved stay saved and the list is not refreshed.
            try
            {
                file.Multiselect = true;
                if (file.ShowDialog() == DialogResult.OK)
                {
                    foreach (string fileName in file.FileNames)
                    {
                        // The extension check ignores case; other files raise an error message,
                        // but the loop continues with the rest.
                        if (fileName.ToUpperInvariant().EndsWith(".GIF") || 
                            fileName.ToUpperInvariant().EndsWith(".BMP") || 
                            fileName.ToUpperInvariant().EndsWith(".JPG") || 
                            fileName.ToUpperInvariant().EndsWith(".JPEG") || 
                            fileName.ToUpperInvariant().EndsWith(".PNG") ||
                            fileName.ToUpperInvariant().EndsWith(".TIF") ||
                            fileName.ToUpperInvariant().EndsWith(".TIFF"))
                        {
                            FileStream filestream = File.OpenRead(fileName);
                            BinaryReader br = new BinaryReader(filestream);
                            // Reads the whole file into memory; Convert.ToInt32 throws
                            // OverflowException for lengths above int.MaxValue.
                            int filelength = Convert.ToInt32(filestream.Length);
                            byte[] image = br.ReadBytes(filelength);

                            char[] c = { '\\' };
                            // The last backslash-separated segment is the bare file name, used as
                            // the image's key on the server; for example, C:\maps\floor1.png is
                            // stored as floor1.png.
                            String[] ss = fileName.Split(c, 100);

                            ServerData.getInstance().saveObject(ss[ss.GetLength(0) - 1], typeof(byte), image);

                            br.Close();
                            filestream.Close();
                        }
                        else
                        {
                            Utils.ShowMessageAsError(Strings.ERROR, string.Format(Strings.MapNotImageFile, fileName), this);
                        }
                    }
                    // The list is rebuilt from the server rather than by adding names locally, so
                    // it shows what the server now holds.
                    listBox1.Items.Clear();
                    {
                        ArrayList backGrounds = ServerData.getInstance().getImages();
                        foreach (string imName in backGrounds)
                        {
                            listBox1.Items.Add(imName);
                        }
                    }
                }
            }
            catch (SocketException) { }
        }
        private void clickDeleteFile(object sender, EventArgs e)
        {
            // Each selected name gets its own confirmation, and cancelling one skips only that
            // image.
            foreach (string iname in listBox1.SelectedItems)
            {
                if (DialogResult.OK == Utils.ShowMessageOKCancelButton(Strings.CONFIRM, 
                    string.Format(Strings.MapDeleteConfirm, iname), this))
                {
                    ServerData.getInstance().deleteObject(typeof(string), "IMAGE", iname);
                }
            }
            // Clearing happens only after the loop, since emptying the list inside it would change
            // SelectedItems during enumeration.
            listBox1.Items.Clear();
            {
                ArrayList backGrounds = ServerData.getInstance().getImages();
                foreach (string imName in backGrounds)
                {
                    listBox1.Items.Add(imName);
                }
            }
        }
	}
}
