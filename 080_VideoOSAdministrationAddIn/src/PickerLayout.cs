namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win.UltraWinEditors;
    using System;
    using VideoOS.Administration.Client;
    using VideoOS.Administration.Controls;
    using VideoOS.Common.Integration.Rule;
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// Stores a view layout as its GUID text and shows it by name.
    /// </summary>
    public class PickerLayout : IPicker
    {
        /// <summary>
        /// Note that user input is percieved as a string when passed along the Picker interface.
        /// This may then be stored or passed to recipient of the chosen string.
        /// </summary>
        /// <param name="selection">Text when the picker is opened</param>
        /// <returns>The value chosen. Null or empty string if no selection is done.</returns>
        public string GetChoice(string selection)
        {
            using (DialogLayout dlg = new DialogLayout())
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // On Cancel the incoming selection is returned as it was, which may be null or
                    // empty.
                    selection = dlg.SelectedLayout.Id.ToString();
                }
            }
            return selection;
        }

        public string GetDisplayString(string selection)
        {
            try
            {
                // Text that is not a GUID throws a FormatException, which the catch below does not
                // handle.
                Guid id = new Guid(selection);
                ViewLayout layout = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<ViewLayout>(id, false);

                if (layout != null)
                {
                    return layout.Name;
                }
                // The ID no longer resolves, so the layout is shown as deleted rather than by an
                // old name.
                return VideoOS.Administration.AddIn.Properties.Pickers.DeletedLayout;
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            catch (VmoException)
            {
                return VideoOS.Administration.AddIn.Properties.Pickers.VmoException;
            }
        }

        public bool ValidateSelectionExists(string selection)
        {
            ViewLayout layout = null;
            
            // Parsed outside the try, so a malformed selection throws instead of returning false.
            Guid id = new Guid(selection);
            try
            {
                layout = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<ViewLayout>(id, false);
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            // We cannot validate while offline, so just leave it with the 
            // value the user typed in (Misc/Notes field) when opening the event.
            catch (VmoException)
            {
            }
            // When the server cannot be reached, layout stays null and this returns false.
            return layout != null;
        }
    }
}
