/*
 * Shows the site name and three editable lists (address, administrators, additional information),
 * which are read from the management server's basic owner info collection, and writes edits back.
 * Init must run before Activate, because Activate calls UpdateBasicInformation, which uses the
 * collection, the helper and the id map that Init creates. Each text box's Tag holds the
 * dictionary it displays. An edit button copies that dictionary into a dialog, and on OK
 * SaveUpdates creates, updates or deletes server entries. On success only that box is redrawn; on
 * failure everything is reloaded from the server.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.BasicInformation;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using Environment = System.Environment;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlBasicInformationAddIn : FrameworkUserControl
    {
        /// <summary>
        /// Server-backed entries: indexed by Guid for update and delete, and used to create new
        /// entries in UpdateBasicInfo.
        /// </summary>
        private ClientBasicOwnerInfoCollection _clientBasicInfos;

        /// <summary>
        /// Sorts the loaded entries into the Address, Admin and Additional dictionaries that the
        /// three text boxes show.
        /// </summary>
        private BasicInfoHelper _helper;

        /// <summary>
        /// Maps each known entry id to its full tag, such as "address.Street". UpdateBasicInfo uses
        /// key presence to choose between create and update. SaveUpdates uses the tag text before
        /// the first dot to find entries of the edited kind.
        /// </summary>
        private Dictionary<Guid, string> _ids;

        public UserControlBasicInformationAddIn()
        {
            InitializeComponent();
        }

        public override object ToolbarManager
        {
            get { return null; }
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            _ids = new Dictionary<Guid, string>();
            _helper = new BasicInfoHelper();

            _clientBasicInfos = new ClientBasicOwnerInfoCollection(StaticApp.App.VmoClient.ManagementServer);
        }

        public override void Deinitialize()
        {
            base.Deinitialize();
        }

        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            // Every activation re-reads all entries from the server.
            UpdateBasicInformation();
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        private void UpdateBasicInformation()
        {
            // Rebuilt from the collection so that ids deleted since the last load do not remain.
            _ids.Clear();
            IEnumerator<IBasicOwnerInfo> basicOwnerEumerator = _clientBasicInfos.GetEnumerator();
            basicOwnerEumerator.Reset();
            while (basicOwnerEumerator.MoveNext())
            {
                IBasicOwnerInfo basic = basicOwnerEumerator.Current;
                // The indexer assignment lets a repeated id overwrite the earlier one instead of
                // throwing, as Add would.
                _ids[basic.Id] = basic.Tag;
                // Ids are passed as strings. The edited dictionaries must be keyed by Guid
                // strings, because SaveUpdates matches keys with Guid.ToString and UpdateBasicInfo
                // parses them with new Guid.
                _helper.AddInfo(basic.Id.ToString(), basic.Tag, basic.Value);
            }

            SiteNameTextLabel.Text = StaticApp.App.VmoClient.ManagementServer.Name;
            UpdateAddress(_helper.Address);
            UpdateAdmin(_helper.Admin);
            UpdateAdditionalInfo(_helper.Additional);
        }

        public override string HelpTopic
        {
            get
            {
                return "SiteInformation";
            }
        }

        /// <summary>
        /// Tag keeps the dictionary for the edit button. The text is one value per line in
        /// enumeration order, each followed by a newline, so the values "Main St" and "Springfield"
        /// give "Main St\r\nSpringfield\r\n".
        /// </summary>
        private void UpdateAddress(Dictionary<string, TagValue> settings)
        {
            textBoxAddress.Tag = settings;
            textBoxAddress.Text = string.Empty;
            foreach (KeyValuePair<string, TagValue> kv in settings)
            {
                textBoxAddress.Text += kv.Value.Value + Environment.NewLine;

            }
        }

        private void UpdateAdmin(Dictionary<string, TagValue> settings)
        {
            textBoxAdmin.Tag = settings;
            textBoxAdmin.Text = string.Empty;
            foreach (KeyValuePair<string, TagValue> kv in settings)
            {
                textBoxAdmin.Text += kv.Value.Value + Environment.NewLine;

            }
        }

        private void UpdateAdditionalInfo(Dictionary<string, TagValue> settings)
        {
            textBoxAdditional.Tag = settings;
            textBoxAdditional.Text = string.Empty;
            foreach (KeyValuePair<string, TagValue> kv in settings)
            {
                textBoxAdditional.Text += kv.Value.Value + Environment.NewLine;

            }
        }

        private void ultraButtonEditAddress_Click(object sender, EventArgs e)
        {
            // Passes a copy so that a cancelled dialog leaves the displayed dictionary unchanged.
            using (EditBasicInformation editForm = new EditBasicInformation(MakeLocalCopyOfTag(textBoxAddress.Tag), EditBasicInformation.BasicInfoType.Address))
            {
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    var settings = editForm.Settings;
                    // The prefix must equal the first tag segment of this kind's entries, or
                    // SaveUpdates will not find the removed ones. On failure some writes may
                    // already have happened, so the whole page is reloaded from the server.
                    if (SaveUpdates(settings, "address"))
                    {
                        UpdateAddress(settings);
                    }
                    else
                    {
                        // Refresh
                        UpdateBasicInformation();
                    }
                }
            }
        }

        /// <summary>
        /// A null or non-dictionary Tag gives an empty dictionary. Otherwise the entries are
        /// copied, so adding or removing keys in the dialog does not affect the original.
        /// </summary>
        private static Dictionary<string, TagValue> MakeLocalCopyOfTag(object tag)
        {
            Dictionary<string, TagValue> dic = tag as Dictionary<string, TagValue>;
            dic = (dic == null) ? new Dictionary<string, TagValue>() : new Dictionary<string, TagValue>(dic);
            return dic;
        }

        private void ultraButtonEditAdmins_Click(object sender, EventArgs e)
        {
            using (EditBasicInformation editForm = new EditBasicInformation(MakeLocalCopyOfTag(textBoxAdmin.Tag), EditBasicInformation.BasicInfoType.Admin))
            {
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    var settings = editForm.Settings;
                    if (SaveUpdates(settings, "admin"))
                    {
                        UpdateAdmin(settings);
                    }
                    else
                    {
                        // Refresh
                        UpdateBasicInformation();
                    }

                }
            }
        }

        private void ultraButtonEditAdditional_Click(object sender, EventArgs e)
        {
            using (EditBasicInformation editForm = new EditBasicInformation(MakeLocalCopyOfTag(textBoxAdditional.Tag), EditBasicInformation.BasicInfoType.AdditionalInfo))
            {
                if (editForm.ShowDialog() == DialogResult.OK)
                {
                    var settings = editForm.Settings;
                    if (SaveUpdates(settings, "additional"))
                    {
                        UpdateAdditionalInfo(settings);
                    }
                    else
                    {
                        // Refresh
                        UpdateBasicInformation();
                    }

                }
            }
        }

        /// <summary>
        /// Returns true only if every create or update succeeded. Because of &amp;=, every entry is
        /// still attempted after a failure. Order numbers follow enumeration order and start at 1.
        /// </summary>
        private bool SaveUpdates(Dictionary<string, TagValue> settings, string prefix)
        {
            try
            {
                bool success = true;
                using (new WaitCursor())
                {
                    int index = 1;
                    foreach (KeyValuePair<string, TagValue> kv in settings)
                    {
                        success &= UpdateBasicInfo(kv.Key, kv.Value, prefix, index++);
                    }

                    // Collect entries of this kind that were removed
                    List<Guid> deleteIds = new List<Guid>();
                    foreach (KeyValuePair<Guid, string> kv in _ids)
                    {
                        if (!settings.ContainsKey(kv.Key.ToString()) && string.Compare(kv.Value.Split('.')[0], prefix, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            deleteIds.Add(kv.Key);
                        }
                    }

                    //Delete in server
                    if (deleteIds.Count > 0)
                    {
                        // Ids are collected before deleting, because removing from _ids while
                        // enumerating it would throw.
                        foreach (Guid id in deleteIds)
                        {
                            _clientBasicInfos[id].Delete();
                            _ids.Remove(id);
                        }
                    }
                }

                return success;
            }
            catch (VmoException vmoException)
            {
                // Any VmoException from creating, updating or deleting is shown here. It is
                // rethrown only when ShowExceptionCheck4Rethrow says so; otherwise the method
                // returns false.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(vmoException))
                {
                    throw;
                }
            }

            return false;
        }

        private bool UpdateBasicInfo(string propId, TagValue set, string prefix, int index)
        {
            // The stored tag combines the category prefix and the entry's own tag, for example
            // "address.Street".
            string tagNameToCheck = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}", prefix, set.Tag);
            try
            {
                if (!_ids.ContainsKey(new Guid(propId)))
                {
                    // A new entry keeps the dialog's id, so later saves match it in _ids.
                    IBasicOwnerInfo info = _clientBasicInfos.CreateBasicOwnerInfo(new Guid(propId), tagNameToCheck, set.Value, index.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _ids.Add(info.Id, tagNameToCheck);
                }
                else
                {
                    IBasicOwnerInfo info = _clientBasicInfos[new Guid(propId)];
                    // Only entries whose tag, value or order differ are written back.
                    if (SettingChanged(set.Value, tagNameToCheck, info, index))
                    {
                        info.Update(tagNameToCheck, set.Value, index.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    }
                }

                return true;
            }
            catch (BasicOwnerInfoDeleteException bEX)
            {
                // Each known failure shows a message naming the tag and returns false, so
                // SaveUpdates carries on with the remaining entries.
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                                         string.Format(System.Globalization.CultureInfo.CurrentCulture, BasicInfoResources.MsgBoxDeleteError, tagNameToCheck), bEX, this);
            }
            catch (BasicOwnerInfoUpdateException bEX)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                                        string.Format(System.Globalization.CultureInfo.CurrentCulture, BasicInfoResources.MsgBoxUpdateError, tagNameToCheck), bEX, this);
            }
            catch (BasicOwnerInfoNotExistException bEX)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                                        string.Format(System.Globalization.CultureInfo.CurrentCulture, BasicInfoResources.MsgBoxErrorNotExist, tagNameToCheck), bEX, this);
            }
            catch (BasicOwnerInfoCreationException bEX)
            {
                Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName,
                                        string.Format(System.Globalization.CultureInfo.CurrentCulture, BasicInfoResources.MsgBoxCreateError, tagNameToCheck), bEX, this);
            }
            return false;
        }

        private static bool SettingChanged(string value, string tag, IBasicOwnerInfo info, int index)
        {
            // Ordinal comparisons. The order is compared as text, so a stored "01" against index 1
            // counts as a change.
            return (string.Compare(tag, info.Tag, StringComparison.Ordinal) != 0 || string.Compare(value, info.Value, StringComparison.Ordinal) != 0 ||
                    string.Compare(info.Order, index.ToString(System.Globalization.CultureInfo.CurrentCulture), StringComparison.Ordinal) != 0);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                var size = TextRenderer.MeasureText(textBox.Text, textBox.Font);
                // A vertical scroll bar appears when the client height is below the measured text
                // height plus the font size rounded to an int. With an 8.25pt font (rounds to 8),
                // 60 px of text and a 50 px box: 50 < 68, so the bar is shown.
                textBox.ScrollBars = textBox.ClientSize.Height < Convert.ToInt32(textBox.Font.Size) + size.Height ? ScrollBars.Vertical : ScrollBars.None;
            }

        }


    }
}
