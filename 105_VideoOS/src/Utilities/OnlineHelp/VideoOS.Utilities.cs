using System.Configuration;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace VideoOS.Utilities.OnlineHelp
{
    /// <summary>
    /// Holds only static members; being abstract keeps it from being instantiated.
    /// </summary>
    public abstract class OnlineHelp
    {
        #region Public methods
        /// <summary>
        /// Opens Online Help environment and referenced Online Help Topic with particular ID into proper Online Help resource
        /// depending on requesting method
        /// </summary>
        /// <param name="sender">The originator of this call</param>
        public static void ShowHelp(object sender, string langDir)
        {
            // Stays null when sender is not a Control, so the help window opens without an owner
            // control.
            Control requestingControl = null;

            if (sender is Control) requestingControl = (Control)sender;

            // Topic ID 0 means no topic: the help file opens at its default page.
            ShowHelp(0, requestingControl, langDir);

        }

        /// <summary>
        /// Opens Online Help environment and referenced Online Help Topic with particular ID into proper Online Help resource
        /// depending on requesting method
        /// </summary>
        /// <param name="tagID">ID of referenced Online Help Topic</param>
        /// <param name="requestingControl">The calling UI control</param>
        public static void ShowHelp(int tagID, Control requestingControl, string langDir)
        {
            ViewInFile(tagID, requestingControl, langDir);
        }
        #endregion
        #region Private methods
        #region ViewInFile
        /// <summary>
        /// Navigates help topic in associated file
        /// </summary>
        /// <param name="tagID">ID of referenced Online Help Topic</param>
        /// <param name="requestingControl">The calling UI control</param>
        private static void ViewInFile(int tagID, Control requestingControl, string langDir)
        {
            //Support multiple interface languages
            Assembly a = Assembly.GetExecutingAssembly();
            string assemblyName = a.GetName().Name;
            // Localized messages are read from the embedded "<assembly name>.resources.Strings"
            // resource.
            ResourceManager rm = new ResourceManager(assemblyName + ".resources.Strings", a);

            // Get Help file name
            string helpFile = ConfigurationManager.AppSettings["HelpFileName"];

            // Get the assembly directory
            string dir = a.Location;

            string path = Path.GetDirectoryName(dir);
            // Example: with langDir "de" and HelpFileName "app.chm", this gives "<assembly
            // folder>\de\app.chm".
            path = path + "\\" + langDir + "\\" + helpFile;
            //check that it exist,
            //if not use the file from the assembly folder
            if (!File.Exists(path))
            {
                // Falls back to the file directly in the assembly folder.
                path = Path.GetDirectoryName(dir) + "\\" + helpFile;
                if (!File.Exists(path))
                {
                    // The message shows the fallback path, not the language-folder path.
                    MessageBox.Show(rm.GetString("HelpFileNotFound") + ": " + path);
                    return;
                }
            }

            // Call the help system
            if (tagID == 0)
            {
                // Tag ID 0 is the "no topic" signal, so only the file itself is opened.
                System.Windows.Forms.Help.ShowHelp(requestingControl, path);
            }
            else
            {
                // Any nonzero ID, including a negative one, is passed as a TopicId string.
                System.Windows.Forms.Help.ShowHelp(requestingControl, path, HelpNavigator.TopicId, tagID.ToString());
            }
        }
        #endregion
        #endregion
    }
}
