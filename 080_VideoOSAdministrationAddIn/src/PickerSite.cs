using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for a site.
    /// </summary>
    public class PickerSite :
        IPicker
    {
        /// <summary>
        /// Bring on this in the interface along with the GetDisplayString.
        /// I still find it more tidy to have the choice, because I want a standardized
        /// way of calling the pickers - so I do not want to needlessly combine multiple
        /// activities in the same method call.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetChoice(string selection)
        {
            // Cancel returns the incoming selection unchanged. OK replaces it with the key of the
            // chosen site node.
            using (DialogSiteItems dialogSite = new DialogSiteItems())
            {
                // The dialog does not load its own tree, so it must be filled before ShowDialog.
                dialogSite.LoadTreeSites();
                if (dialogSite.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    selection = dialogSite.SelectedId;
                }
            }
            return selection;
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetDisplayString(string selection)
        {
            // selection must be a GUID string. For any other string new Guid throws a
            // FormatException, which this catch does not handle.
            try
            {
                ISite site = StaticApp.App.VmoClient.Repositories.GetObjectById<ChildSite>( new System.Guid(selection), false);
                // The child-site repository is tried first. Then the management server itself,
                // then its master site, are matched by ID. Case is ignored because Guid.ToString
                // is lowercase, so an uppercase GUID string still matches.
                if (site == null &&
                    string.Compare(StaticApp.App.VmoClient.ManagementServer.Id.ToString(), selection,
                        System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    site = StaticApp.App.VmoClient.ManagementServer;
                }

                if (site == null &&
                    StaticApp.App.VmoClient.ManagementServer.MasterSite != null &&
                    string.Compare(StaticApp.App.VmoClient.ManagementServer.MasterSite.Id.ToString(),
                        selection,
                        System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    {
                        site = StaticApp.App.VmoClient.ManagementServer.MasterSite;
                    }
                }

                if (site != null)
                {
                    return site.Name;
                }
                else
                {
                    // A GUID that matches none of the three places is shown as a deleted site.
                    return Properties.Pickers.DeletedSite;
                }
            }
            catch (VmoException)
            {
                // A server error becomes placeholder text instead of propagating.
                return Properties.Pickers.VmoException;
            }
        }

        /// <summary>
        /// Validates the selection exists.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            ISite site = null;
            
            try
            {
                // This checks the same three places as GetDisplayString, but the child site is
                // read through ChildSites instead of the repository.
                if (string.Compare(StaticApp.App.VmoClient.ManagementServer.Id.ToString(), selection,
                        System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    site = StaticApp.App.VmoClient.ManagementServer;
                }
                else if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null &&
                         string.Compare(StaticApp.App.VmoClient.ManagementServer.MasterSite.Id.ToString(), selection,
                             System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    site = StaticApp.App.VmoClient.ManagementServer.MasterSite;
                }
                else
                {
                    site = StaticApp.App.VmoClient.ManagementServer.ChildSites[new System.Guid(selection)];
                }
            }
            catch (VmoException )
            {
            }

            // A VmoException during the lookup leaves site null, so the site counts as missing.
            return site != null;
        }
    }
}
