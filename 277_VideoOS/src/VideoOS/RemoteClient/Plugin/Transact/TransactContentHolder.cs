/*
 * Hosts a transact view item inside the workroom. The constructor builds a TransactContentForm and
 * forwards its click and double-click events through the holder. It creates one cache control,
 * offline or SOAP depending on the application's offline flag, and shares it with the content
 * form, the view item and the receipt control. It then runs the cache control's Start on a thread
 * of its own. Close stops that cache control before disposing the form, and the Hidden setter
 * forwards visibility to it. Print renders the receipt control into a bitmap and shows it in a
 * print dialog.
 */
extern alias TransactBase;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Browse;
using VideoOS.RemoteClient.Application.Controllers.Data.Source.Types.Video;
using VideoOS.RemoteClient.Application.Controllers.Settings;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Form;
using VideoOS.RemoteClient.Plugin.Transact.Cache;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// A <a href="ApplicationConfiguration_ContentHolderBase.html">content holder</a> class that controls the appearance and behavior of the transact view item.
    /// </summary>

    public class TransactContentHolder : ContentHolderBase
    {
        /// <summary>
        /// Created once in the constructor and handed to the form, the view item and the receipt
        /// control; Close and the Hidden setter use it without a null check, so it must exist for
        /// the holder's whole life.
        /// </summary>
        private CacheControlBase _cacheControl;
        /// <summary>
        /// Generated per holder instance, so two holders showing the same view item still report
        /// different Id values.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        /// <summary>
        /// Thread that runs _cacheControl.Start; it is started at the end of the constructor, and
        /// Close stops the work through the cache control rather than through the thread.
        /// </summary>
        private System.Threading.Thread _cacheControlThread;

        /// <summary>
        /// This constructor creates a new transact content holder.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="controllerManager"></param>
        public TransactContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom, new TransactContentForm(workroom.WindowManager.ControllerManager))
        {
            // register our listeners
            TransactContentForm c = FormControl as TransactContentForm;
            // The form's clicks are re-raised as the holder's own events; Close removes these
            // handlers with new delegates, which works because delegates compare equal by target
            // and method.
            c.ClickEvent += new EventHandler(TransactContentHolder_ClickEvent);
            c.DoubleClickEvent += new EventHandler(TransactContentHolder_DoubleClickEvent);

            // The holder requires a TransactViewItem: tvi is used just below without a null check.
            TransactViewItem tvi = viewItem as TransactViewItem;

            c.ContentHolder = this;
            c.SearchModeSimple = tvi.SearchModeSimple;

            c.ReceiptCtrl.ContentHolder = this;

            // The cache control always gets a list. It is filled from the form's multiple search
            // patterns only when the item uses the non-simple search mode and the application is
            // in setup mode; in every other case it stays empty.
            List<ReceiptTest.SearchPattern> tmpSearchPatterns = new List<ReceiptTest.SearchPattern>();
            if(!tvi.SearchModeSimple &&  _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                 tmpSearchPatterns.AddRange(c.MultipleSearchPatterns);
            }

            // The choice rests only on the offline flag; both types are used through
            // CacheControlBase, so nothing after this point tells them apart.
            if (_controllerManager.ApplicationController.IsOffline)
            {
                _cacheControl = new CacheControlOffline(_controllerManager, ContentForm, viewItem as TransactViewItem, tmpSearchPatterns);
            }
            else
            {
                _cacheControl = new CacheControlSOAP(_controllerManager, ContentForm, viewItem as TransactViewItem, tmpSearchPatterns);
            }

            // All three consumers receive the cache control before the worker thread starts, so
            // each already holds it when Start begins running.
            ContentForm.CacheControl = _cacheControl;
 
            tvi.CacheControl = _cacheControl;
            c.ReceiptCtrl.CacheController = _cacheControl;


            // Start runs on a separate thread, so the constructor returns without waiting for it.
            _cacheControlThread = new System.Threading.Thread(_cacheControl.Start);
            _cacheControlThread.Start();
        }

        /// <summary>
        /// Gets the unique identifier for this transact content holder.
        /// </summary>
        public Guid Id
        {
            get { return _guid; }
        }

        /// <summary>
        /// The cast is valid because the base constructor was given a TransactContentForm.
        /// </summary>
        internal TransactContentForm ContentForm { get { return (TransactContentForm)_uiComponentForm; } }

        /// <summary>
        /// Closes the holder and prepare for dispose.
        /// </summary>
        public override void Close()
        {
            // The cache control is stopped before the form it was given is unhooked and disposed.
            _cacheControl.Stop();

            TransactContentForm c = FormControl as TransactContentForm;
            c.ClickEvent -= new EventHandler(TransactContentHolder_ClickEvent);
            c.DoubleClickEvent -= new EventHandler(TransactContentHolder_DoubleClickEvent);
            c.Dispose();
            
            base.Close();
        }

        public override bool Hidden
        {
            get
            {
                return base.Hidden;
            }
            set
            {
                base.Hidden = value;
                // Hidden state is mirrored onto the shared cache control as well as the base
                // holder.
                _cacheControl.Hidden = value;
            }
        }

        #region Events and Event Firing Functions
        // The propagator functions for the two events that the transact content class needs to listen after 
        private void TransactContentHolder_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void TransactContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }
        #endregion

        /// <summary>
        /// Overrides App's Print method.
        /// </summary>
        public override void Print()
        {
            // The receipt is rendered at a fixed 400 by 600 size. A null result shows a warning
            // and returns without opening the print form.
            System.Drawing.Bitmap printBitMap = ((TransactContentForm) _uiComponentForm).ReceiptCtrl.GetPrintBitmap(400, 600);

            if (printBitMap == null)
            {
                MessageBox.Show(
                    Strings.ResourceManager.GetString("PrintBitmapErrorMessageBoxText",
                                                      LanguageControl.SelectedLanguage),

                    Strings.ResourceManager.GetString("PrintErrorMessageBoxTitle",
                                                      LanguageControl.SelectedLanguage),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            // Any exception while building or showing the print form is caught and reported as a
            // generic print error.
            try
            {
                TransactBase::VideoOS.RemoteClient.Plugin.Transact.Base.PrintForm pf = new TransactBase::VideoOS.RemoteClient.Plugin.Transact.Base.PrintForm();
                pf.ProductNameText = OemResourceController.Instance.ProductNameString;
                pf.CompanyNameText = OemResourceController.Instance.CompanyNameString;
                pf.FooterText = OemResourceController.Instance.CopyrightString;
                pf.UserName = _controllerManager.ApplicationController.Configuration.UserId;
                pf.StartPosition = FormStartPosition.CenterParent;
                // The printed capture time is the browse controller's current time, not a time
                // read from the receipt.
                pf.CaptureDateTime = _controllerManager.BrowseController.BrowseTime;
                pf.Image = printBitMap;
                // The source name comes from the cache control's draw cache.
                pf.SourceName = _cacheControl.DrawCache.SourceName;
                pf.ShowDialog();
            }
            catch
            {
                MessageBox.Show(
                    Strings.ResourceManager.GetString("PrintErrorMessageBoxText",
                                                      LanguageControl.SelectedLanguage),

                    Strings.ResourceManager.GetString("PrintErrorMessageBoxTitle",
                                                      LanguageControl.SelectedLanguage),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }
        }

        /// <summary>
        /// Gets or sets whether the content holder is selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                // Base state is updated and the form notified only on an actual change, so setting
                // the same value again does nothing.
                if (base.Selected != value)
                {
                    base.Selected = value;
                    TransactContentForm c = FormControl as TransactContentForm;
                    c.SelectionChanged();
                }
            }
        }
    }
}
