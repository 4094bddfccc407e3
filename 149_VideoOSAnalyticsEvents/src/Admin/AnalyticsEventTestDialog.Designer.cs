namespace VideoOS.Analytics.Events.Admin
{
    partial class AnalyticsEventTestDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyticsEventTestDialog));
            this._testTaskList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this._testImagesList = new System.Windows.Forms.ImageList(this.components);
            this._btnOK = new System.Windows.Forms.Button();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._tasksTabPage = new System.Windows.Forms.TabPage();
            this._errorsTabPage = new System.Windows.Forms.TabPage();
            this._errorList = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this._tabControl.SuspendLayout();
            this._tasksTabPage.SuspendLayout();
            this._errorsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _testTaskList
            // 
            this._testTaskList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this._testTaskList, "_testTaskList");
            this._testTaskList.Name = "_testTaskList";
            this._testTaskList.SmallImageList = this._testImagesList;
            this._testTaskList.UseCompatibleStateImageBehavior = false;
            this._testTaskList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // _testImagesList
            // 
            this._testImagesList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_testImagesList.ImageStream")));
            this._testImagesList.TransparentColor = System.Drawing.Color.Transparent;
            this._testImagesList.Images.SetKeyName(0, "Blue Arrow Right 16 n p.png");
            this._testImagesList.Images.SetKeyName(1, "Green Checkmark 16 n p.png");
            this._testImagesList.Images.SetKeyName(2, "Red Delete 16 n p.png");
            this._testImagesList.Images.SetKeyName(3, "Error Round Red 16 n p.png");
            // 
            // _btnOK
            // 
            resources.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnOK.Name = "_btnOK";
            this._btnOK.UseVisualStyleBackColor = true;
            // 
            // _tabControl
            // 
            resources.ApplyResources(this._tabControl, "_tabControl");
            this._tabControl.Controls.Add(this._tasksTabPage);
            this._tabControl.Controls.Add(this._errorsTabPage);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            // 
            // _tasksTabPage
            // 
            this._tasksTabPage.Controls.Add(this._testTaskList);
            resources.ApplyResources(this._tasksTabPage, "_tasksTabPage");
            this._tasksTabPage.Name = "_tasksTabPage";
            this._tasksTabPage.UseVisualStyleBackColor = true;
            // 
            // _errorsTabPage
            // 
            this._errorsTabPage.Controls.Add(this._errorList);
            resources.ApplyResources(this._errorsTabPage, "_errorsTabPage");
            this._errorsTabPage.Name = "_errorsTabPage";
            this._errorsTabPage.UseVisualStyleBackColor = true;
            // 
            // _errorList
            // 
            this._errorList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            resources.ApplyResources(this._errorList, "_errorList");
            this._errorList.Name = "_errorList";
            this._errorList.SmallImageList = this._testImagesList;
            this._errorList.UseCompatibleStateImageBehavior = false;
            this._errorList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // AnalyticsEventTestDialog
            // 
            this.AcceptButton = this._btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnOK;
            this.Controls.Add(this._tabControl);
            this.Controls.Add(this._btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalyticsEventTestDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AnalyticsEventTestDialog_Load);
            this._tabControl.ResumeLayout(false);
            this._tasksTabPage.ResumeLayout(false);
            this._errorsTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView _testTaskList;
        private System.Windows.Forms.ImageList _testImagesList;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _tasksTabPage;
        private System.Windows.Forms.TabPage _errorsTabPage;
        private System.Windows.Forms.ListView _errorList;
        private System.Windows.Forms.ColumnHeader columnHeader4;
    }
}
