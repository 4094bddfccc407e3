using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Configuration;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Class capable of displaying help using support file
    /// </summary>
    public abstract class OnlineHelp
    {
        /// <summary>
        /// Event fired when help is requested.
        /// </summary>
        public static event EventHandler<ShowHelpEventArgs> ShowHelpEvent;

        /// <summary>
        /// Fire show help event if anyone has subscribed to it
        /// </summary>
        /// <param name="eventArgs">The event args object to use</param>
        protected static void FireShowHelpEvent(ShowHelpEventArgs eventArgs)
        {
            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException.
            if (ShowHelpEvent != null)
                ShowHelpEvent(null, eventArgs);
        }

        /// <summary>
        /// Shows the main help topic for the current application.
        /// </summary>
        /// <param name="sender">item clicked (ie. button)</param>
        /// <param name="langDir">the language dir (for multiple versions of .chm files)</param>
        public static void ShowHelp(object sender, string langDir)
        {
            // Any sender that is not a Control, including null, leaves the help window with no
            // owner control.
            Control control = null;
            if (sender is Control)
                control = sender as Control;

            // Tag ID 0 means no specific topic, so the main topic is shown.
            ShowHelp(0, control, langDir);
        }

        /// <summary>
        /// Show help based on a tagID.
        /// </summary>
        /// <param name="tagID">tagID to search for</param>
        /// <param name="requestingControl">control for showing helpfile overlapping</param>
        /// <param name="langDir">the language directory (for language variations - could have more)</param>
        public static void ShowHelp(int tagID, Control requestingControl, string langDir)
        {
            ViewInFile(tagID, requestingControl, langDir);
        }

        private static void ViewInFile(int tagID, Control requestingControl, string langDir)
        {
            // Subscribers are notified before the help file is looked up, so they run even when
            // the file turns out to be missing.
            FireShowHelpEvent(new ShowHelpEventArgs(tagID, requestingControl, langDir));

            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string projectName = myAssembly.GetName().Name;

            // The strings resource is looked up by the executing assembly's name, so renaming the
            // assembly breaks the error message lookup.
            ResourceManager resMgr =
                            new ResourceManager(projectName + ".OnlineHelp.resources.Strings", myAssembly);

            // With no HelpFileName setting the value is null, and the path then ends at a
            // directory rather than a file.
            string helpFileToUse = ConfigurationManager.AppSettings["HelpFileName"];
            string path = myAssembly.Location;
            string dir = Path.GetDirectoryName(path);

            // The language folder beside the assembly is tried first, then the assembly folder
            // itself. For example, langDir "de" gives dir\de\name before dir\name.
            string helpFile = dir + "\\" + langDir + "\\" + helpFileToUse;
            if (!File.Exists(helpFile))
            {
                helpFile = dir + "\\" + helpFileToUse;
                if (!File.Exists(helpFile))
                {
                    // The error names the fallback path, not the language path that was tried
                    // first.
                    Utils.ShowMessageAsError("", resMgr.GetString("HelpFileNotFound") + ": " + helpFile, null);
                    return;
                }
            }
            // Tag ID 0 maps to the fixed topic ID "411"; any other ID is passed on unchanged as
            // the topic.
            if (tagID == 0)
                System.Windows.Forms.Help.ShowHelp(requestingControl, helpFile, HelpNavigator.TopicId, "411");
            else
                System.Windows.Forms.Help.ShowHelp(requestingControl, helpFile, HelpNavigator.TopicId, tagID.ToString());

        }

        /// <summary>
        /// Arguments passed to event listeners of the ShowHelpEvent.
        /// </summary>
        public class ShowHelpEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ShowHelpEventArgs"/> class.
            /// </summary>
            /// <param name="tagID">The tagID.</param>
            /// <param name="requestingControl">The control requesting the help show.</param>
            /// <param name="languageDir">The language dir.</param>
            public ShowHelpEventArgs(int tagID, Control requestingControl, string languageDir)
            {
                TagID = tagID;
                RequestingControl = requestingControl;
                LanguageDir = languageDir;
            }

            /// <summary>
            /// Gets the tag ID the user wants online help for.
            /// </summary>
            /// <value>The tag ID.</value>
            public int TagID { get; private set; }

            /// <summary>
            /// Gets the sub language directory.
            /// </summary>
            /// <value>The language dir.</value>
            public string LanguageDir { get; private set; }

            /// <summary>
            /// Gets the control requesting the help show.
            /// </summary>
            /// <value>The requesting control.</value>
            public Control RequestingControl { get; private set; }
        }
    }
}
