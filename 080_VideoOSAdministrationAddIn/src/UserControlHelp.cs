namespace VideoOS.Administration.AddIn
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    
    using VideoOS.Administration.Client;

    /// <summary>
    /// Usercontrol (task) that shows a html page. This page can contain uris for navigation, see description in 
    /// NavigationUri class.
    /// </summary>
    public class UserControlHelp : FrameworkUserControl
    {
        private IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser;

        #region Constructor/Init/Dispose//Overrides

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the instance
        /// </summary>
        /// <param name="app">The App object</param>
        /// <param name="form">The form in which this user control is active</param>
        /// <param name="imageList">The imagelist of the mainframework</param>
        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
        }

        /// <summary>
        /// Activates the user control.
        /// </summary>
        /// <param name="item">The NavigationItem</param>
        public override void Activate(NavigationItem item)
        {
            // Every failure, including a null item, is swallowed below, so the browser keeps
            // showing its previous page.
            try
            {
                if (item == null)
                {
                    throw new ArgumentNullException(@"item");
                }

                base.Activate(item);

                string documentPath;
                // AddInData is a file path; a relative one is resolved under HtmlFolder.
                if (Path.IsPathRooted(item.AddInData) == true)
                {
                    // Absolute path is given
                    documentPath = item.AddInData;
                }
                else
                {
                    // Relative path is given
                    // Determine the culture to use

                    // Get current culture based on locale settings
                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;

                    // Create new variable for storing directory path
                    string culturePath = String.Empty;

                    // Control that the new path variable has not been changed (if no culture dir is found -> use the invariant culture
                    while (true)
                    {
                        // Walks from the UI culture up its parents. For example, "de-CH" tries
                        // HtmlFolder\de-CH, then \de, then \invariant. The invariant culture is
                        // its own parent, which ends the loop.
                        string culturePathOriginal;
                        if (culture == System.Globalization.CultureInfo.InvariantCulture)
                        {
                            culturePathOriginal = Path.Combine(base.App.Settings.HtmlFolder, "invariant");
                        }
                        else
                        {
                            culturePathOriginal = Path.Combine(base.App.Settings.HtmlFolder, culture.Name);
                        }

                        // Only the folder's existence is checked, so a matching culture folder is
                        // used even if it lacks the requested file.
                        if (Directory.Exists(culturePathOriginal))
                        {
                            // Culture dir found
                            culturePath = culturePathOriginal;
                            break; 
                        }
                        else
                        {
                            // Culture specific directory does not exists -> go one step up in the hierarchy
                            if (culture == culture.Parent)
                            {
                                // Max number of iterations reached, break out of loop
                                break;
                            }
                            
                            culture = culture.Parent;
                        }
                    }
                    
                    // No folder found, find any locale
                    if (culturePath.Length == 0)
                    {
                        // Takes the first subfolder that does contain the file. GetDirectories
                        // does not guarantee an order, so with several candidates the choice is
                        // not fixed. A missing HtmlFolder throws here and is absorbed by the catch
                        // below.
                        DirectoryInfo root = new DirectoryInfo(base.App.Settings.HtmlFolder);
                        DirectoryInfo[] subs = root.GetDirectories();
                        foreach (DirectoryInfo dir in subs)
                        {
                            if (File.Exists(Path.Combine(dir.FullName, item.AddInData)))
                            {
                                culturePath = dir.FullName;
                                break;
                            }
                        }
                    }

                    // No culture folder or locale folder found, use root
                    if (culturePath.Length == 0)
                    {
                        // Nothing checks that the file exists in the root either.
                        culturePath = base.App.Settings.HtmlFolder;
                    }

                    documentPath = Path.Combine(culturePath, item.AddInData);
                }

                // This raises Navigating for the file URI too; it is not a navigation URI, so it
                // loads normally.
                webBrowser.Navigate(new Uri(documentPath));
            }
            catch (ArgumentNullException)
            {
            }
            catch (System.UriFormatException)
            {
                // The associated HelpData is not valid. 
            }
            catch (Exception)
            {
                // File not found or access violation.
            }
        }

        /// <summary>
        /// Deactivate the user control
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }
        #endregion

        #region Event Handlers
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            NavigationUri uri = new NavigationUri(e.Url);
            if (uri.IsNavigationUri)
            {
                // The uri is targeted to do a Management Client Navigation, cancel the navigation to leave the current html page.
                e.Cancel = true;
                // Cancelling keeps the current page shown; the client moves to the target given by
                // Action and ID.
                base.OnNavigate(uri.Action, uri.ID);
            }
            else
            {
                // Handle this navigation ourselves.
                e.Cancel = false;
            }

        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Throws, and is ignored, when the document has no body.
                UpdateElementsRecursive(webBrowser.Document.Body.Children);
            }
            catch
            {
                // Something went wrong - like file not found or content in the html file is corrupt.
            }
        }
        #endregion

        #region Private methods
        private void UpdateElementsRecursive(HtmlElementCollection elements)
        {
            foreach (HtmlElement el in elements)
            {
                // Elements with children are only recursed into, because setting InnerText on them
                // would flatten their child markup. Only leaf elements get the placeholder
                // replaced, so text that sits directly in a parent beside child elements is left
                // as is.
                if (el.CanHaveChildren == true && el.Children.Count > 0)
                {
                    // Look for replacement strings on the kids
                    UpdateElementsRecursive(el.Children);
                }
                else if (el.InnerText != null && el.InnerText.Contains("{NavigationNode.Text}"))
                {
                    // Replace with the right values
                    el.InnerText = el.InnerText.Replace("{NavigationNode.Text}", base.Item.Text);
                }
            }
        }
        #endregion

        #region Overridden FrameworkControl methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlHelp));
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);

            this.Controls.Add(this.webBrowser);
            this.Name = "UserControlHelp";
            resources.ApplyResources(this, "$this");

            this.ResumeLayout(false);
        }
        #endregion
    }
}
