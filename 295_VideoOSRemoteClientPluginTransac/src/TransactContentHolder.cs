using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Drawing;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Content holder that shows transaction data and runs its data cache on a background thread.
    /// </summary>
    public class TransactContentHolder : ContentHolderBase
    {
        /// <summary>
        /// Static, so each new holder replaces the manager shared by every instance. All instances
        /// load the same assembly's Strings resources.
        /// </summary>
        protected static ResourceManager _stringResourceManager;
#region private fields

        protected CacheControl _cacheControl;
        private System.Threading.Thread _cacheControlThread;

#endregion

        /// <summary>
        /// Unique Id For this Content Holder.
        /// </summary>
        public Guid Id
        {
            get { return _guid; }
        }

        /// <summary>
        /// Gets the ContentForm.
        /// </summary>
        internal TransactContentForm ContentForm
        {
            get { return (TransactContentForm)_uiComponentForm; }
        }

        #region private variable

        private Guid _guid = Guid.NewGuid();

        #endregion

        #region public override methods

        public TransactContentHolder(ViewItemBase viewItem, IWorkroom workroom, TransactContentForm contentForm, TransactPluginBase pluginInstance)
            : base(viewItem, workroom, contentForm)
        {
            // resource manager for localizable strings
            Assembly a = Assembly.GetExecutingAssembly();
            string AssemblyName = a.GetName().Name;
            // The base name is built from the assembly name, so an assembly named Foo gives
            // "Foo.resources.Strings".
            _stringResourceManager = new ResourceManager(AssemblyName + ".resources.Strings", a);
            // Wire up event handlers
            ContentForm.ClickEvent += TransactContentHolder_ClickEvent;
            ContentForm.DoubleClickEvent += TransactContentHolder_DoubleClickEvent;

            // CacheControl data
            _cacheControl = new CacheControl(this, pluginInstance);

            // Add a reference to the CacheController as it is volatile.
            (FormControl as TransactContentForm).ReceiptCtrl.CacheController = _cacheControl;
            // Add a reference to this content holder so it can call the update method on the control-property panel
            (FormControl as TransactContentForm).ReceiptCtrl.ContentHolder = this;

            // The cache runs on its own thread. Close must stop and join it before the form it
            // feeds is disposed.
            _cacheControlThread = new System.Threading.Thread(_cacheControl.Start);
            _cacheControlThread.Start();
        }

        public override void Close()
        {
            // Shutdown the cache
            _cacheControl.Stop();
            // Join blocks the caller until Start returns, so Start has to exit once Stop is
            // called, or closing hangs.
            _cacheControlThread.Join();

            // Unwire event handlers
            ContentForm.ClickEvent -= TransactContentHolder_ClickEvent;
            ContentForm.DoubleClickEvent -= TransactContentHolder_DoubleClickEvent;

            // Delete the GDI+ resources
            ContentForm.Dispose();
            
            base.Close();
        }   

        // Handle the click event and bubble up instead of down
        void TransactContentHolder_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        // Handle the double click event and bubble up instead of down
        void TransactContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        #endregion

        #region public virtual methods

        /// <summary>
        /// Prints the current transaction view.
        /// </summary>
        public override void Print()
        {
            // Render the current transaction data into a Bitmap image 400 across (portrait printing)
            Bitmap printBitmap = ContentForm.ReceiptCtrl.GetPrintBitmap(400, 600);

            // Check for nulls and errors...
            if (printBitmap == null)
            {
                // A null bitmap means nothing could be rendered, so no dialog is opened.
                MessageBox.Show(_stringResourceManager.GetString("PrintBitmapErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Any exception while setting up or showing the dialog becomes a generic print error
            // message instead of propagating.
            try
            {
                // Launch the modal print render/print box
                PrintForm printDialog = new PrintForm();
                printDialog.ProductNameText = OemResourceController.Instance.ProductNameString;
                printDialog.CompanyNameText = OemResourceController.Instance.CompanyNameString;
                printDialog.FooterText = OemResourceController.Instance.CopyrightString;
                printDialog.UserName = _controllerManager.ApplicationController.Configuration.UserId;
                printDialog.StartPosition = FormStartPosition.CenterParent;
                printDialog.CaptureDateTime = _controllerManager.BrowseController.BrowseTime;
                printDialog.Image = printBitmap;
                // Read from the cache that the background thread fills.
                printDialog.SourceName = _cacheControl.Cache.SourceName;
                printDialog.ShowDialog();
            }
            catch
            {
                MessageBox.Show(_stringResourceManager.GetString("PrintErrorMessageBoxText"), _stringResourceManager.GetString("PrintErrorMessageBoxTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
