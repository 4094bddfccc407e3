/*
 * Builds the installer's language selection page. On construction it unpacks lang.cab from the
 * assembly's folder, either one named language synchronously or the whole archive on a thread-pool
 * delegate, and then fills a drop-down with the cultures it can offer. When the background unpack
 * finishes, its completion is passed back to the UI thread through the captured
 * SynchronizationContext, where Next is enabled and the list is built. Choosing an entry or
 * continuing switches the thread's UI culture and then either raises CultureChanged or reloads
 * this page's own resources. CollectParameters reports the chosen culture name as LANGUAGE.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Core.Cab;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework.Globalization;
using VideoOS.Installer.UI.Framework.Properties;
using VideoOS.SoftwareManager.Core.Cab;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Handles languages for the Installer.
    ///
    /// Uses an array of cultures to choose from and keeps a databinding for
    /// the language selected.
    /// </summary>
    /// <exclude/>
    public class WizardPageLanguage : WizardPageBase
    {
        #region Private fields

        /// <summary>
        /// Once InitializePage has run, this holds culture names parallel to the combo box items,
        /// so SelectedIndex indexes it directly. Before that it holds the names passed to the
        /// constructor.
        /// </summary>
        private string[] _installerLanguages;
        private Wizard _wizard;
        /// <summary>
        /// Raised while the placeholder item is being selected, so that the selection change
        /// handler does not switch culture.
        /// </summary>
        private bool _isInitializing;
        /// <summary>
        /// True while the background unpack may still be running. The first PageActivated then
        /// disables Next and clears this flag.
        /// </summary>
        private bool _disableContinue;

        /// <summary>
        /// Kept so that LanguageUncabEnded can call EndInvoke on the same delegate that started the
        /// work.
        /// </summary>
        private BeginLanguageUncabDelegate _uncabDelegate;

        private IContainer components;
        private Label labelHeadline;
        private ComboBox comboBoxInstallerLanguage;
        private Label labelInstallerLanguage;

        /// <exclude/>
        public event CultureChangedEventHandler CultureChanged;
        /// <exclude/>
        public event ErrorOccuredEventHandler ErrorOccurred;
        private string _defaultLanguage = "";
        #endregion Private fields

        #region Constructors and destructors

        public WizardPageLanguage(string[] languages, string defaultLanguage, string singleLanguage, Wizard wizard)
        {
            _defaultLanguage = defaultLanguage;
            _installerLanguages = languages;
            _wizard = wizard;
            _uncabDelegate = null;
            InitializeComponent();

            // The placeholder item is selected while the guard is raised, so SetCulture is not
            // triggered before any languages are known.
            _isInitializing = true;
            comboBoxInstallerLanguage.Items.Add(Resources.Language_Preparing);
            comboBoxInstallerLanguage.SelectedIndex = 0;
            _isInitializing = false;

            string sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string languageCab = Path.Combine(sourcePath, "lang.cab");

            _disableContinue = true;

            // do unpacking if it makes sense
            if (File.Exists(languageCab))
            {
                if (!string.IsNullOrEmpty(singleLanguage))
                {
                    // A named single language is extracted synchronously on this thread, and only
                    // that language's folder is unpacked.
                    DoLanguageUncab(languageCab, sourcePath, singleLanguage);
                }
                else
                {
                    // Captured here on the UI thread. The completion callback runs on a pool
                    // thread and uses this context to get back to the UI thread.
                    SynchronizationContext sc = SynchronizationContext.Current;

                    BeginLanguageUncab(languageCab, sourcePath, LanguageUncabEnded, sc);
                }
            }
            else
            {
                // Without an archive there is nothing to wait for, so Next stays usable and the
                // page is initialized immediately.
                _disableContinue = false;
                LanguageUncabEndedMainThread(null);
            }
        }


        #endregion Constructors and destructors

        #region Methods
        private void DoLanguageUncab(string cabFile, string destDir, string singleLanguage)
        {
            try
            {
                var handler = new CabHandler();
                handler.ExtractFolder(cabFile, destDir, singleLanguage);
            }
            catch (CabException cabEx)
            {
                // Cab failures are only logged, so the page still goes on with whatever language
                // files exist on disk.
                LogManager.Write(cabEx.TypeAndMessage(), cabEx.StackTrace, TraceEventType.Error);
            }
        }

        private void DoLanguageUncab(string cabFile, string destDir)
        {
            try
            {
                var handler = new CabHandler();
                // Runs on a pool thread through BeginLanguageUncab. A CabException is logged and
                // swallowed here, so it does not reach EndInvoke in LanguageUncabEnded.
                handler.ExtractAll(cabFile, destDir);
            }
            catch (CabException cabEx)
            {
                LogManager.Write(cabEx.TypeAndMessage(), cabEx.StackTrace, TraceEventType.Error);
            }
        }

        #region uncab helper methods

        public IAsyncResult BeginLanguageUncab(string cabFile, string destDir, AsyncCallback callback, object asyncState)
        {
            _uncabDelegate = DoLanguageUncab;
            // BeginInvoke queues the call on the thread pool and invokes the callback when
            // extraction returns, passing the SynchronizationContext as the async state.
            return _uncabDelegate.BeginInvoke(cabFile, destDir, callback, asyncState);
        }

        private void LanguageUncabEndedMainThread(Object state)
        {
            // Turns Next back on, since PageActivated may have disabled it while unpacking was
            // pending.
            _wizard.NextEnabled = true;
            _disableContinue = false;

            InitializePage();
        }

        private void LanguageUncabEnded(IAsyncResult ar)
        {
            try
            {
                // EndInvoke rethrows any exception from the extraction. Send blocks this pool
                // thread until the UI thread has finished initializing the page.
                _uncabDelegate?.EndInvoke(ar);
                ((SynchronizationContext)ar.AsyncState).Send(LanguageUncabEndedMainThread, null);
            }
            catch (CabException)
            {
                throw;
            }
        }

        #endregion uncab helper methods

        /// <summary>
        /// Puts en-US first and orders the rest by English culture name. Example: {de-DE, en-US,
        /// da-DK} becomes {en-US, da-DK, de-DE}, because "Danish (Denmark)" sorts before "German
        /// (Germany)".
        /// </summary>
        private void SortLanguages()
        {
            var sortedLanguages = new System.Collections.Generic.List<string>();
            bool hasEnglish = false;

            foreach (string s in _installerLanguages)
            {
                // Use American English as the first language in the list.
                if (s == "en-US")
                {
                    hasEnglish = true;
                    sortedLanguages.Add(s);
                }
            }

            foreach (string s in _installerLanguages)
            {
                if (s != "en-US")
                    sortedLanguages.Add(s);
            }

            // Sorting starts after the en-US entry, so it stays at the top.
            int index = hasEnglish ? 1 : 0;
            sortedLanguages.Sort(index, sortedLanguages.Count - index, new CultureComparer());
            _installerLanguages = sortedLanguages.ToArray();
        }

        internal class CultureComparer : System.Collections.Generic.IComparer<string>
        {
            public int Compare(string x, string y)
            {
                try
                {
                    CultureInfo c1 = new CultureInfo(x);
                    CultureInfo c2 = new CultureInfo(y);

                    // Names that are not valid cultures throw and are treated as equal, so their
                    // relative order after the sort is not defined.
                    return c1.EnglishName.CompareTo(c2.EnglishName);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Initializes the page.
        /// </summary>
        private void InitializePage()
        {
            LoadResources();

            ICultureProvider provider = new CultureProvider(_installerLanguages, false);

            // Problems the provider collected are only logged as warnings and do not stop the page
            // from loading.
            foreach (Exception exception in provider.Exceptions)
            {
                LogManager.Write(exception.TypeAndMessage(), TraceEventType.Warning);
            }

            // The display order is by native name, and _installerLanguages is rebuilt in the same
            // order, so combo index i maps to culture name i.
            var cultures = new RegionFreeCultures(provider)
                           .SupportedCultures.OrderBy(x => x.NativeName);

            comboBoxInstallerLanguage.Items.Clear();
            var strings = cultures.Select(x => x.NativeName);
            comboBoxInstallerLanguage.Items.AddRange(strings.ToArray());
            _installerLanguages = cultures.Select(x => x.Name).ToArray();

            // The selection falls back from the configured default, to en-US, to the first entry,
            // and is null if the list is empty. Because _isInitializing is false here, a change of
            // selection fires SelectedIndexChanged and applies that culture at once.
            comboBoxInstallerLanguage.SelectedItem =
                cultures.FirstOrDefault(x => x.Name == _defaultLanguage)?.NativeName ??
                cultures.FirstOrDefault(x => x.Name == "en-US")?.NativeName ??
                strings.FirstOrDefault();
        }

        private void LoadResources()
        {
            labelHeadline.Text = Resources.Language_LabelHeadLine;
            labelInstallerLanguage.Text = Resources.Language_LabelInstallerLanguage;
        }


        /// <summary>
        /// Reloads the resources.
        /// </summary>
        /// <param name="culture">Culture to use</param>
        public override void ReloadResources(CultureInfo culture)
        {
            // Resources.Culture is set first so that LoadResources reads the new culture's
            // strings.
            Resources.Culture = culture;
            base.ReloadResources(culture);
            LoadResources();
        }

        /// <summary>
        /// Sets the language.
        /// </summary>
        private void SetCulture()
        {
            // SelectedIndex may be -1 when nothing is selected. The resulting exception is logged
            // and passed to ErrorOccurred rather than thrown.
            int index = comboBoxInstallerLanguage.SelectedIndex;

            try
            {
                CultureInfo newCulture;
                if (_installerLanguages != null)
                {
                    newCulture = new CultureInfo(_installerLanguages[index]);
                }
                else
                {   // preparing
                    newCulture = new CultureInfo(_defaultLanguage);
                }
                Thread.CurrentThread.CurrentUICulture = newCulture;
                // When there is a subscriber, reloading resources is left to it; otherwise only
                // this page reloads its own labels.
                if (CultureChanged != null)
                {
                    CultureChanged(this, new CultureChangedEventArgs(newCulture));
                }
                else
                {
                    ReloadResources(newCulture);
                }
            }
            catch (Exception exception)
            {
                LogManager.Write(exception.TypeAndMessage(), TraceEventType.Error);
                if (ErrorOccurred != null)
                {
                    ErrorOccurred(this, new ErrorOccuredEventArgs(exception));
                }
            }
        }
        /// <exclude/>
        public override bool OnBeforeContinue()
        {
            // The culture is applied again before leaving the page, and continuing is never
            // blocked, even if SetCulture failed.
            SetCulture();
            return true;
        }

        /// <summary>
        /// Collects the parameters from the pages into a parameter
        /// dictionary.
        /// </summary>
        /// <returns>Parameter dictionary</returns>
        public override System.Collections.Generic.Dictionary<string, string> CollectParameters()
        {
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            // The index is used without a range check, so -1 would throw IndexOutOfRangeException
            // to the caller.
            int index = comboBoxInstallerLanguage.SelectedIndex;

            if (_installerLanguages != null)
            {
                parameters.Add("LANGUAGE", _installerLanguages[index]);
            }
            else
            {
                parameters.Add("LANGUAGE", _defaultLanguage);
            }

            if (GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE") || GlobalData.GetValueAsBoolean("FINALIZE-MODE"))
            {
                // Preset predefined TreckID and Installation mode if isolated part of the software shall be installed
                parameters.Add("TRECK_ID", "Typical");
                // Besides the returned TRECK_ID entry, the installation mode is written directly
                // into GlobalData rather than returned.
                GlobalData.SetValue("INSTALLATION_MODE", "Typical", "WizardPageLanguage.CollectParameters()");
            }

            return parameters;
        }

        private void WizardPage_Enter(object sender, EventArgs e)
        {
            Focus(); // give focus to the page so font styles will match skin settings.
        }

        #region UI event handlers

        private void comboBoxInstallerLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isInitializing)
            {
                SetCulture();
            }
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Acts only when unpacking may still be pending; LanguageUncabEndedMainThread later
            // enables Next again.
            if (_disableContinue)
            {
                _wizard.NextEnabled = false;
                _disableContinue = false;
            }
        }
        #endregion

        #endregion Methods

        #region Code generated for Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageLanguage));
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelInstallerLanguage = new System.Windows.Forms.Label();
            this.comboBoxInstallerLanguage = new System.Windows.Forms.ComboBox();
            WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHeadline
            // 
            componentResourceManager.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.Name = "labelHeadline";
            // 
            // labelInstallerLanguage
            // 
            componentResourceManager.ApplyResources(this.labelInstallerLanguage, "labelInstallerLanguage");
            this.labelInstallerLanguage.Name = "labelInstallerLanguage";
            // 
            // comboBoxInstallerLanguage
            // 
            this.comboBoxInstallerLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            componentResourceManager.ApplyResources(this.comboBoxInstallerLanguage, "comboBoxInstallerLanguage");
            this.comboBoxInstallerLanguage.Name = "comboBoxInstallerLanguage";
            this.comboBoxInstallerLanguage.SelectedIndexChanged += new System.EventHandler(this.comboBoxInstallerLanguage_SelectedIndexChanged);
            // 
            // WizardPage
            // 
            WizardPage.Controls.Add(this.comboBoxInstallerLanguage);
            WizardPage.Controls.Add(this.labelInstallerLanguage);
            WizardPage.Controls.Add(this.labelHeadline);
            WizardPage.FlowId = new Guid("33f60f0b-4946-4b7d-b2b7-79b028ee5cc8");
            WizardPage.PageActivated += new PageEventHandler(this.WizardPage_PageActivated);
            WizardPage.Enter += new EventHandler(this.WizardPage_Enter);
            // 
            // WizardPageLanguage
            // 
            this.Name = "WizardPageLanguage";
            this.PageName = "LanguagePage";
            WizardPage.ResumeLayout(false);
            WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The signature matches the two-argument DoLanguageUncab overload, which is the one
        /// BeginLanguageUncab binds to.
        /// </summary>
        private delegate void BeginLanguageUncabDelegate(string cabFile, string destDir);

        private delegate void UncabEndedDelegate();
}
}
