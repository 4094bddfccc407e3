/*
 * Implements the evidence lock, AVI compressor and log server parts of the options dialog.
 * Evidence lock retention options and their times live in two list views, and each row keeps its
 * RetentionTimeOption or RetentionTime in its Tag until SerializeRetentionOptions turns them into
 * XML. Compressors are fetched on a worker thread by GetCompressorsThreadFunction, which stores
 * them in _codecList and sets _compressorsLoaded. It then marshals UpdateCompressorPage onto the
 * UI thread, and the selected codec (_codec) is edited by the compressor control handlers. Log
 * settings are read from _settings into _logSettings by LoadLogSettings, edited by the tree
 * handlers, checked by ValidateLogServerTab and written back by SaveLogSettings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.Security.Permissions;
using System.Globalization;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;


using VideoOS.Administration.Properties;
using VideoOS.Administration.Client.Utilities.UI;
using VideoOS.Administration.Management;
using VideoOS.Administration.Messaging;
using VideoOS.Administration.SystemAdmin;
using VideoOS.Administration.NetworkSetup;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Controls;

using VideoOS.Utilities.AviManager;
using VideoOS.UI.WinFormsControls;
using VideoOS.UI.Common.WPF.Controls.Host;
using VideoOS.Common.Communication.CommunicationProvider;
using VideoOS.Common.Controls;
using VideoOS.ManagementClient;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.Vms.Utilities;

using Retention = VideoOS.LogServer.Communication.LogConfigurationServiceReference.LogRetentions;


namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Form that configures the options.
    /// </summary>
    public partial class DialogOptions : VideoOS.Common.Controls.HelpForm

    {
        #region Evidence Lock Handler

        /// <summary>
        /// Builds a RetentionTime from the selected time type and the unit text, rejects an invalid
        /// unit or a duplicate with a message, and otherwise adds a row whose Tag holds the new
        /// time.
        /// </summary>
        private void buttonAddTime_Click(object sender, EventArgs e)
        {
            EvidenceLockComboBoxItem item = comboBoxTimeType.SelectedItem as EvidenceLockComboBoxItem;
            // Nothing happens when no item is selected or the selection is not an
            // EvidenceLockComboBoxItem.
            if (item != null)
            {
                
                RetentionTime rtValue = new RetentionTime();
                rtValue.Option = item.OptionType;
                int unitValue;
                
                // A unit is invalid when the text is empty, is not an integer, is outside the int
                // range, or is zero or negative; for example "0" fails the test just as "abc"
                // does.
                if (!int.TryParse(textBoxTimeUnit.Text, out unitValue) || unitValue <= 0)
                {
                    // -1 marks a time with no unit. Only Indefinite and UserDefined accept it, and
                    // every other type stops here with a message and adds nothing.
                    unitValue = -1;
                    
                    if (rtValue.Option != OptionType.Indefinite && rtValue.Option != OptionType.UserDefined)
                    {
                        Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, 
                            Administration.Controls.Properties.Forms.EvidenceLock_TimeOptionInvalidUnit, this);

                        return;
                    }
                }

                rtValue.Unit = unitValue;

                // A time is a duplicate when an existing row has the same option and unit, or when
                // both are Indefinite or both are UserDefined whatever their units. With "Days 7"
                // present, "Days 7" is rejected and "Days 8" is accepted, but a second Indefinite
                // is always rejected.
                foreach (var i in listViewTimes.Items)
                {
                    RetentionTime item1 = GetRetentionTimeFromItem(i);
                    // Rows without a RetentionTime in their Tag take no part in the duplicate
                    // check.
                    if (item1 == null)
                        continue;

                    if ((item1.Option == rtValue.Option && item1.Unit == rtValue.Unit) ||
                        (item1.Option == OptionType.Indefinite && rtValue.Option == OptionType.Indefinite) ||
                        (item1.Option == OptionType.UserDefined && rtValue.Option == OptionType.UserDefined))
                    {
                        Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, 
                            Administration.Controls.Properties.Forms.EvidenceLock_TimeOptionDuplicate, this);
                        return;
                    }
                }

                // The row shows the display name for the option and unit, and its Tag keeps the
                // RetentionTime so that GetRetentionTimeFromItem can read it back later.
                ListViewItem lsitem = new ListViewItem(RetentionOptionsXmlManager.GetOptionTimeDisplayName(rtValue.Option,
                                                                                                           rtValue.Unit));
                lsitem.Tag = rtValue;
                listViewTimes.Items.Add(lsitem);
                UpdateOption(rtValue, true, null);

            }

        }

        /// <summary>
        /// Returns null when the object is not a ListViewItem or when its Tag is not a
        /// RetentionTime.
        /// </summary>
        private static RetentionTime GetRetentionTimeFromItem(object it)
        {
            ListViewItem item = it as ListViewItem;
            if (item == null)
                return null;

            return item.Tag as RetentionTime;
        }

        /// <summary>
        /// A new option gets a fresh Guid and a name from GetNewName, starting the counter at 1. It
        /// also gets a single UserDefined time with unit -1, so its time list never starts empty.
        /// </summary>
        private void buttonAddOption_Click(object sender, EventArgs e)
        {
            

            RetentionTimeOption newOption = new RetentionTimeOption();
            newOption.Id = Guid.NewGuid();
            newOption.Name = GetNewName(Administration.Controls.Properties.Forms.EvidenceLock_NewOptionName, 1);

            newOption.RetentionTimes = new List<RetentionTime>();
            newOption.RetentionTimes.Add(new RetentionTime { Option = OptionType.UserDefined, Unit = -1 });

            AddOptionToList(newOption);

            // Selects the last row of listViewOptions after AddOptionToList, which makes that row
            // the current option.
            listViewOptions.Items[listViewOptions.Items.Count - 1].Selected = true;
        }

        /// <summary>
        /// Removes the selected times from the current option. When every time row is selected, the
        /// user is first asked whether the whole option should go instead.
        /// </summary>
        private void buttonRemoveTime_Click(object sender, EventArgs e)
        {
            if (listViewOptions.SelectedItems.Count == 0)
                return;

            // The question is asked only when the selected count equals the total, and that
            // includes an empty time list (0 == 0). If the user answers No, this branch is skipped
            // and the loop below still removes each selected time.
            if (listViewTimes.Items.Count == listViewTimes.SelectedItems.Count &&
                Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, Administration.Controls.Properties.Forms.EvidenceLock_TimeOptionDeleteQuestion, this) == DialogResult.Yes)
            {
                // _listViewOptionsSelectedItemIndex names the current option row. A default option
                // is kept, and CheckOptionToRemove reports why.
                if (CheckOptionToRemove(listViewOptions.Items[_listViewOptionsSelectedItemIndex]))
                {
                    listViewOptions.Items[_listViewOptionsSelectedItemIndex].Remove();
                    listViewOptions.Items[0].Selected = true;
                }
                return;
            }


            // Each selected time is passed to UpdateOption with false before its row is taken out
            // of the list.
            foreach (ListViewItem item in listViewTimes.SelectedItems)
            {
                UpdateOption(GetRetentionTimeFromItem(item), false, null);
                listViewTimes.Items.Remove(item);
            }


            // Reselects the first remaining time so that the list keeps a current row.
            if (listViewTimes.Items.Count > 0)
            {
                listViewTimes.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Refuses, with an information message, to remove an option whose Default flag is set, and
        /// returns true for every other option.
        /// </summary>
        private bool CheckOptionToRemove(object item)
        {
            if (GetRetentionTimeOptionFromItem(item).Default)
            {
                Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, 
                    Administration.Controls.Properties.Forms.EvidenceLock_TimeOptionErrorDeleting, this);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns null when the object is not a ListViewItem or when its Tag is not a
        /// RetentionTimeOption.
        /// </summary>
        private static RetentionTimeOption GetRetentionTimeOptionFromItem(object item)
        {
            ListViewItem it = item as ListViewItem;
            if (it == null)
                return null;

            return it.Tag as RetentionTimeOption;
        }



        /// <summary>
        /// Removes every selected option except default ones. Each default option shows its own
        /// message and stays in the list.
        /// </summary>
        private void buttonRemoveOption_Click(object sender, EventArgs e)
        {
            if (listViewOptions.SelectedItems.Count == 0)
                return;

            List<int> indexs = new List<int>();
            foreach (var item in listViewOptions.SelectedItems)
			{

                if (CheckOptionToRemove(item))
                {
                    ListViewItem it = item as ListViewItem;
                    if (it != null)
                        indexs.Add(it.Index);
                }
			}

            // Indexes are removed from highest to lowest so that earlier removals do not shift
            // later ones. With rows 1 and 3 selected, row 3 goes first; removing row 1 first would
            // move the old row 3 to index 2.
            indexs.Sort();
            indexs.Reverse();
            foreach (int index in indexs)
            {
                listViewOptions.Items[index].Remove();
            }

            // The first remaining option becomes selected after the removal.
            listViewOptions.Items[0].Selected = true;
            
        }

        /// <summary>
        /// The unit box is enabled only for time types that take a count. Unspecified, UserDefined
        /// and Indefinite disable it.
        /// </summary>
        private void comboBoxTimeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            EvidenceLockComboBoxItem item = comboBoxTimeType.SelectedItem as EvidenceLockComboBoxItem;
            if (item != null)
            {
                textBoxTimeUnit.Enabled = item.OptionType != OptionType.Unspecified &&
                                          item.OptionType != OptionType.UserDefined &&
                                          item.OptionType != OptionType.Indefinite;
            }

        }

        /// <summary>
        /// KeyPress does not see pasted text, so buttonAddTime_Click still checks the unit with
        /// int.TryParse.
        /// </summary>
        private void textBoxTimeUnit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // only allow number in retention time field

            // discard unwanted characters if the typed character is not a number and not a control character (such as delete or backspace)
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Collects the RetentionTimeOption of every option row and serializes them with
        /// RetentionOptionsXmlManager. It returns null both when the option list is empty and when
        /// serialization throws InvalidOperationException, which is first shown to the user as an
        /// error.
        /// </summary>
        private string SerializeRetentionOptions()
        {
            RetentionOptionsXmlFormatter retentionOptions = new RetentionOptionsXmlFormatter();
            retentionOptions.RetentionOptions = new List<RetentionTimeOption>();

            if (listViewOptions.Items.Count == 0)
                return null;

            foreach (var item in listViewOptions.Items)
            {
                RetentionTimeOption o = GetRetentionTimeOptionFromItem(item);
                // Rows whose Tag is not a RetentionTimeOption are left out of the serialized data.
                if (o != null)
                    retentionOptions.RetentionOptions.Add(o);
            }

            string data = null;
            try
            {
                data = RetentionOptionsXmlManager.Serialize(retentionOptions);
            }
            catch (InvalidOperationException ie)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ie, this);
            }
            return data;
        }
        #endregion        

        /// <summary>
        /// Selects the given tab of the dialog.
        /// </summary>
        public void SelectTab(OptionTab tab)
        {
            // Maps each OptionTab to the key of a tab in TabControl, and these keys must match the
            // tab keys exactly. Several differ from the enum names: ServerLogs maps to
            // "SystemLogs", AviGeneration to "AVIGeneration" and ExternalIdp to "ExternalIDP". Any
            // other value leaves the current tab selected.
            switch (tab)
            {
                case OptionTab.General:
                    TabControl.SelectedTab = TabControl.Tabs["General"];
                    break;
                case OptionTab.ServerLogs:
                    TabControl.SelectedTab = TabControl.Tabs["SystemLogs"];
                    break;
                case OptionTab.MailServer:
                    TabControl.SelectedTab = TabControl.Tabs["MailServer"];
                    break;
                case OptionTab.AviGeneration:
                    TabControl.SelectedTab = TabControl.Tabs["AVIGeneration"];
                    break;
                case OptionTab.Network:
                    TabControl.SelectedTab = TabControl.Tabs["Network"];
                    break;
                case OptionTab.Bookmark:
                    TabControl.SelectedTab = TabControl.Tabs["Bookmark"];
                    break;
                case OptionTab.Sites:
                    TabControl.SelectedTab = TabControl.Tabs["Sites"];
                    break;
                case OptionTab.EvidenceLock:
                    TabControl.SelectedTab = TabControl.Tabs["EvidenceLock"];
                    break;
                case OptionTab.AudioMessages:
                    TabControl.SelectedTab = TabControl.Tabs["AudioMessages"];
                    break;
                case OptionTab.ExternalIdp:
                    TabControl.SelectedTab = TabControl.Tabs["ExternalIDP"];
                    break;
                default:
                    break;
            }
        }

        #region Compressor handlers
        /// <summary>
        /// Fills the compressor list and selects the configured compressor.
        /// </summary>
        public void UpdateCompressorPage()
        {
            // Does nothing until GetCompressorsThreadFunction has loaded at least one codec, so
            // the wait label stays visible when no codecs are found.
            if (_compressorsLoaded == false)
                return;

            // Uses the same lock as the assignment of _codecList in GetCompressorsThreadFunction.
            lock (_codecList)
            {
                try
                {
                    // prevent event from being fired
                    cboCompressor.ValueChanged -= new EventHandler(cboCompressor_ValueChanged);
                    // While the list is rebuilt, the value handler is detached and drawing is
                    // suspended so that Clear, Add and SelectedItem do not fire it. The handler is
                    // then called once by hand with null arguments. The finally block always
                    // resumes drawing and reattaches the handler, even if an exception is thrown.
                    cboCompressor.BeginUpdate();
                    cboCompressor.Clear();

                    foreach (AviCodec64 codec in _codecList)
                    {
                        cboCompressor.Items.Add(codec);
                    }
                    bool found = false;
                    // The SelectedCompressorHandler setting holds the handler number of the saved
                    // codec, and the first item with that handler is selected.
                    if (!string.IsNullOrEmpty(_settings["SelectedCompressorHandler"].Value))
                    {
                        Int32 handler = _settings["SelectedCompressorHandler"].ValueAsInt32;

                        // find index to start with
                        foreach (Infragistics.Win.ValueListItem item in cboCompressor.Items)
                        {
                            if (((AviCodec64)item.DataValue).Handler == handler)
                            {
                                found = true;
                                cboCompressor.SelectedItem = item;
                                cboCompressor_ValueChanged(null, null);
                                break;
                            }
                        }
                    }

                    // Falls back to the first codec when no setting exists or no item matches it.
                    // Items[0] exists because _compressorsLoaded is true only for a non-empty
                    // list.
                    if (!found)
                    {
                        cboCompressor.SelectedItem = cboCompressor.Items[0];
                        cboCompressor_ValueChanged(null, null);
                    }

                    // Hides the wait label and enables the compressor controls once the list has
                    // been filled.
                    lblWait.Visible = false;
                    lblCompressor.Enabled = true;
                    cboCompressor.Enabled = true;
                }
                finally
                {
                    cboCompressor.EndUpdate();
                    cboCompressor.ValueChanged += new EventHandler(cboCompressor_ValueChanged);
                }
            }
        }

        /// <summary>
        /// GetCompressorsThreadFunction
        /// </summary>
        public void GetCompressorsThreadFunction()
        {
            // Runs off the UI thread. It fetches the installed codecs from the server manager,
            // publishes them and marshals UpdateCompressorPage onto the UI thread. Every exception
            // is swallowed, and _getCompressorsThread is cleared on every exit.
            try
            {
                List<AviCodec64> list = new List<AviCodec64>(StaticApp.App.ServerManager.GetInstalledCodecs());

                lock (_codecList)
                {
                    _codecList = list;
                }
                // Set after the list is stored, so UpdateCompressorPage finds the new list
                // whenever the flag is true. An empty list leaves the flag false.
                _compressorsLoaded = list.Count > 0;

                // Invoke runs UpdateCompressorPage on the UI thread, because the controls may only
                // be used there, and waits for it to finish.
                Invoke(new MethodInvoker(UpdateCompressorPage));
            }
            catch
            {
                // exception occurs if client is closed before we complete call
            }
            finally
            {
                _getCompressorsThread = null;
            }
        }

        /// <summary>
        /// cboCompressor_ValueChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void cboCompressor_ValueChanged(object sender, EventArgs e)
        {
            // Makes the selected codec the current _codec, which the other compressor handlers
            // edit, and then copies in the values stored in the server configuration for its
            // handler.
            _codec = (AviCodec64)((Infragistics.Win.ValueListItem)cboCompressor.SelectedItem).DataValue;

            VideoOS.Common.Integration.Configuration.Compressor selectedCompressor = StaticApp.App.ServerConfigurationManager.ConfigurationManager.Compressors[_codec.Handler];

            // Each option the codec supports is enabled with the stored value when that value is
            // above 0, and otherwise disabled with 0. For example, a stored Quality of 75 gives
            // QualityEnabled true and QualityValue 75, while a stored Quality of 0 gives false and
            // 0.
            if (selectedCompressor != null)
            {
                if (_codec.QualityOption)
                {
                    if (selectedCompressor.Quality > 0)
                    {
                        _codec.QualityEnabled = true;
                        _codec.QualityValue = selectedCompressor.Quality;
                    }
                    else
                    {
                        _codec.QualityEnabled = false;
                        _codec.QualityValue = 0;
                    }
                }

                if (_codec.KeyFrameOption)
                {
                    if (selectedCompressor.KeyFrames > 0)
                    {
                        _codec.KeyFrameEnabled = true;
                        _codec.KeyFrameValue = selectedCompressor.KeyFrames;
                    }
                    else
                    {
                        _codec.KeyFrameEnabled = false;
                        _codec.KeyFrameValue = 0;
                    }
                }

                if (_codec.DataRateOption)
                {
                    if (selectedCompressor.DataRate > 0)
                    {
                        _codec.DataRateEnabled = true;
                        _codec.DataRateValue = selectedCompressor.DataRate;
                    }
                    else
                    {
                        _codec.DataRateEnabled = false;
                        _codec.DataRateValue = 0;
                    }
                }

                // ConfigData is copied whenever a configuration exists, whatever options the codec
                // supports.
                _codec.ConfigData = selectedCompressor.ConfigData;
            }

            // Quality has no checkbox, so its controls depend only on whether the codec supports
            // quality.
            lblQuality.Enabled = sbQuality.Enabled = lblQualityInPercent.Enabled = _codec.QualityOption;
            sbQuality.Value = _codec.QualityValue;
            lblQualityInPercent.Text = sbQuality.Value.ToString(CultureInfo.CurrentCulture);

            chkKeyFrame.Enabled = _codec.KeyFrameOption;
            // The key frame box is usable only when the codec supports key frames and they are
            // enabled.
            lblKeyFrame.Enabled = txtKeyFrame.Enabled = (((_codec.KeyFrameOption) == true) && (_codec.KeyFrameEnabled == true));
            txtKeyFrame.Value = _codec.KeyFrameValue;
            // The value is set before the check state, so a CheckedChanged handler reads the
            // updated _codec value.
            chkKeyFrame.Checked = _codec.KeyFrameEnabled;

            chkDataRate.Enabled = _codec.DataRateOption;
            lblDataRate.Enabled = txtDataRate.Enabled = (((_codec.DataRateOption) == true) && (_codec.DataRateEnabled == true));
            txtDataRate.Value = _codec.DataRateValue;
            chkDataRate.Checked = _codec.DataRateEnabled;

            // The About and Configure buttons are updated only when AviManager has the compressor;
            // otherwise they keep their earlier state.
            if (AviManager.HasCompressor(_codec.Handler))
            {
                btnAbout.Enabled = AviManager.HasAboutDialog(_codec.Handler);
                btnConfigure.Enabled = AviManager.HasConfigureDialog(_codec.Handler);
            }
        }

        /// <summary>
        /// chkKeyFrame_CheckedChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void chkKeyFrame_CheckedChanged(object sender, EventArgs e)
        {
            // Guards against events that fire before any codec has been selected.
            if (_codec == null)
                return;

            // Checking the box restores the stored key frame value into the box. Unchecking shows
            // 0 and marks key frames as disabled on the codec.
            if (chkKeyFrame.Checked == true)
            {
                txtKeyFrame.Enabled = lblKeyFrame.Enabled = true;
                txtKeyFrame.Value = _codec.KeyFrameValue;
                _codec.KeyFrameEnabled = true;
            }
            else
            {
                txtKeyFrame.Enabled = lblKeyFrame.Enabled = false;
                txtKeyFrame.Value = 0;
                _codec.KeyFrameEnabled = false;
            }
        }

        /// <summary>
        /// chkDataRate_CheckedChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void chkDataRate_CheckedChanged(object sender, EventArgs e)
        {
            if (_codec == null)
                return;

            // Mirrors chkKeyFrame_CheckedChanged for the data rate.
            if (chkDataRate.Checked == true)
            {
                txtDataRate.Enabled = lblDataRate.Enabled = true;
                txtDataRate.Value = _codec.DataRateValue;
                _codec.DataRateEnabled = true;
            }
            else
            {
                txtDataRate.Enabled = lblDataRate.Enabled = false;
                txtDataRate.Value = 0;
                _codec.DataRateEnabled = false;
            }
        }

        /// <summary>
        /// btnConfigure_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnConfigure_Click(object sender, EventArgs e)
        {
            if (_codec == null)
                return;

            try
            {
                // Opens the codec's configuration dialog, owned by this window and started from
                // the current ConfigData. The data it returns replaces ConfigData, and any
                // exception is shown as an error.
                _codec.ConfigData = AviManager.ShowConfigDialog(_codec.Handler, Handle, _codec.ConfigData);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// btnAbout_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnAbout_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the codec's about dialog owned by this window, and any exception is shown
                // as an error.
                AviManager.ShowAboutDialog(_codec.Handler, Handle);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// sbQuality_ValueChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void sbQuality_ValueChanged(object sender, EventArgs e)
        {
            if (_codec == null)
                return;

            // Keeps the percent label and the codec's quality value in step with the slider.
            lblQualityInPercent.Text = sbQuality.Value.ToString(CultureInfo.InvariantCulture);
            _codec.QualityValue = sbQuality.Value;
        }

        /// <summary>
        /// txtKeyFrame_ValueChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void txtKeyFrame_ValueChanged(object sender, EventArgs e)
        {
            // Converts the editor value to int through its string form. If the conversion fails,
            // the codec keeps its earlier value, and the finally block writes that value back so
            // the editor shows the last accepted number.
            try
            {
                if (_codec != null)
                    _codec.KeyFrameValue = Convert.ToInt32(txtKeyFrame.Value.ToString(), CultureInfo.InvariantCulture);
            }
            catch
            {
                // don't show any messagebox as textbox validates each character
            }
            finally
            {
                if (_codec != null)
                    txtKeyFrame.Value = _codec.KeyFrameValue;
            }
        }

        /// <summary>
        /// txtDataRate_ValueChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void txtDataRate_ValueChanged(object sender, EventArgs e)
        {
            // Same conversion and write-back as txtKeyFrame_ValueChanged, applied to the data
            // rate.
            try
            {
                if (_codec != null)
                    _codec.DataRateValue = Convert.ToInt32(txtDataRate.Value.ToString(), CultureInfo.InvariantCulture);
            }
            catch
            {
                // don't show any messagebox as textbox validates each character
            }
            finally
            {
                if (_codec != null)
                    txtDataRate.Value = _codec.DataRateValue;
            }
        }

        #endregion

        #region Log server handlers
        /// <summary>
        /// The tab passes when no retention has changed, or when retentions changed and
        /// CheckAllowedLogRetention accepts them.
        /// </summary>
        private bool ValidateLogServerTab()
        {
            if (AnyLogRetentionChanges() && !CheckAllowedLogRetention())
                return false;

            return true;
        }

        /// <summary>
        /// Writes each log's settings into _settings under keys made as "Log" + name + suffix; for
        /// "Audit" these include "LogAuditEnabled" and "LogAuditLevel". Only the keys the log
        /// supports are written. Retention and legacy security changes are sent to the log server
        /// in the background.
        /// </summary>
        private void SaveLogSettings()
        {
            foreach (string log in _logNames)
            {
                LogSettings settings = _logSettings[log] as LogSettings;
                if (settings.CanBeDisabled)
                {
                    // Stores lowercase "true" or "false".
                    _settings["Log" + log + "Enabled"].Value = (settings.Enabled == true) ? "true" : "false";
                }
                if (settings.CanUseLogLevels)
                {
                    _settings["Log" + log + "CanUseLevels"].Value = "true";
                    // The level is stored as its integer value, and Enum.Parse in LoadLogSettings
                    // accepts such numeric strings.
                    _settings["Log" + log + "Level"].Value = ((int)settings.LogLevel).ToString(CultureInfo.InvariantCulture);
                }
                if (settings.ShowUserAccessLogging)
                {
                    // bool.ToString writes "True" or "False".
                    _settings["Log" + log + "EnableUserAccessLogging"].Value = settings.EnableUserAccessLogging.ToString();
                    _settings["Log" + log + "PlaybackFramesBeforeLogging"].Value = settings.LogAuditPlaybackFramesBeforeLogging.ToString(CultureInfo.InvariantCulture);
                    _settings["Log" + log + "PlaybackWindowSizeInSec"].Value = settings.PlaybackSequenceSizeInSec.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (AnyLogRetentionChanges())
            {
                // The dialog does not wait for this task. A CommunicationServiceException is
                // ignored, so a failed update is not reported.
                Task.Run(async () =>
                {
                    try
                    {
                        // All three retentions are sent together, cast to int, even when only one
                        // of them changed.
                        await _logServerConfigurationHandler?.UpdateLogRetentionsAsync(new LogRetentions
                        {
                            SystemLogRetention = (int)((LogSettings)_logSettings["System"]).DaysToKeep,
                            AuditLogRetention = (int)((LogSettings)_logSettings["Audit"]).DaysToKeep,
                            RuleLogRetention = (int)((LogSettings)_logSettings["Rule"]).DaysToKeep
                        });
                    }
                    catch (CommunicationServiceException)
                    {
                        // Just ignore exception
                    }
                });
            }

            // Legacy interface logging is sent only when the checkbox differs from the value
            // recorded in _originalDisableLegacySecurity.
            if (_originalDisableLegacySecurity != cbDisableLegacySecurity.Checked)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        await _logServerConfigurationHandler?.UpdateLegacyInterfaceLoggingAsync(cbDisableLegacySecurity.Checked);
                    }
                    catch (CommunicationServiceException)
                    {
                        // Just ignore exception
                    }
                });
            }
        }

        /// <summary>
        /// Returns false while the original retentions are not loaded. Otherwise it returns true
        /// when any of the System, Audit or Rule DaysToKeep values differs from its original; for
        /// example, Audit changed from 90 to 120 gives true.
        /// </summary>
        private bool AnyLogRetentionChanges()
        {
            return _originalLogRetentions != null && (_originalLogRetentions.AuditLogRetention != ((LogSettings)_logSettings["Audit"]).DaysToKeep || _originalLogRetentions.SystemLogRetention != ((LogSettings)_logSettings["System"]).DaysToKeep || _originalLogRetentions.RuleLogRetention != ((LogSettings)_logSettings["Rule"]).DaysToKeep);
        }

        /// <summary>
        /// Checks only the audit log. A changed audit retention above MaxAuditLogRetentionDays
        /// shows a Yes/No warning, and only Yes lets it pass; everything else returns true.
        /// </summary>
        private bool CheckAllowedLogRetention()
        {
            if (_originalLogRetentions != null)
            {
                if (_originalLogRetentions.AuditLogRetention != ((LogSettings) _logSettings["Audit"]).DaysToKeep &&
                    ((LogSettings) _logSettings["Audit"]).DaysToKeep > MaxAuditLogRetentionDays)
                {
                    // The warning text is filled with the product name and the privacy guide URL.
                    string message = string.Format(CultureInfo.InvariantCulture,
                            VideoOS.Administration.Controls.Properties.Forms.DialogAuditLogRetentionWarningDescription,
                            OemResources.Instance.App.ProductNameWithoutCompany, OemResources.Instance.App.PrivacyGuideUrl);
                    int linkStart = 0;
                    int linkLength = 0;
                    // The start and length of the URL inside the message are passed on so the URL
                    // can be shown as a link. When there is no URL, both stay 0.
                    if (!string.IsNullOrEmpty(OemResources.Instance.App.PrivacyGuideUrl))
                    {
                        linkStart = message.IndexOf(OemResources.Instance.App.PrivacyGuideUrl,
                            StringComparison.Ordinal);
                        linkLength = OemResources.Instance.App.PrivacyGuideUrl.Length;
                    }
                    var result = Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, 
                        message, 
                        OemResources.Instance.App.PrivacyGuideUrl,
                        linkStart, 
                        linkLength, 
                        MessageBoxIcon.Warning, this);
                    return result == DialogResult.Yes;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds _logSettings from _settings for each name in _logNames. Missing or unreadable
        /// keys fall back to defaults. The Clear call at the start keeps Add from hitting duplicate
        /// keys when the settings are loaded again.
        /// </summary>
        private void LoadLogSettings()
        {
            
            _logSettings.Clear();
            foreach (string log in _logNames)
            {
                LogSettings log_settings = new LogSettings();
                // A log whose Enabled key cannot be read counts as always enabled and cannot be
                // disabled.
                try
                {
                    log_settings.Enabled = _settings["Log" + log + "Enabled"].ValueAsBool;
                    log_settings.CanBeDisabled = true;
                }
                catch
                {
                    log_settings.CanBeDisabled = false;
                    log_settings.Enabled = true;
                }
                try
                {
                    // Only ArgumentOutOfRangeException is caught here, so any other exception
                    // reaches the caller.
                    log_settings.CanUseLogLevels = _settings["Log" + log + "CanUseLevels"].ValueAsBool == true;
                }
                catch (ArgumentOutOfRangeException) // not critical
                {
                    log_settings.CanUseLogLevels = false;
                }
                // The level is parsed only for logs that can use levels.
                if (log_settings.CanUseLogLevels)
                    log_settings.LogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), _settings["Log" + log + "Level"].Value);

                // Only the "Audit" log shows user access logging.
                log_settings.ShowUserAccessLogging = log == "Audit"; // Only for audit log
                try
                {
                    log_settings.EnableUserAccessLogging = _settings["Log" + log + "EnableUserAccessLogging"].ValueAsBool;
                    log_settings.LogAuditPlaybackFramesBeforeLogging = _settings["Log" + log + "PlaybackFramesBeforeLogging"].ValueAsInt64;
                    log_settings.PlaybackSequenceSizeInSec = _settings["Log" + log + "PlaybackWindowSizeInSec"].ValueAsInt64;
                }
                catch
                {
                    // Defaults used when the keys cannot be read: access logging enabled only for
                    // the audit log, 5 frames before logging and a 60 second playback window.
                    log_settings.EnableUserAccessLogging = log_settings.ShowUserAccessLogging;
                    log_settings.LogAuditPlaybackFramesBeforeLogging = 5;
                    log_settings.PlaybackSequenceSizeInSec = 60;
                }
                // DaysToKeep comes from the original retentions only when they were loaded;
                // otherwise it keeps the LogSettings default.
                if (_originalLogRetentions != null)
                {
                    switch (log)
                    {
                        case "System":
                            log_settings.DaysToKeep = _originalLogRetentions.SystemLogRetention;
                            break;
                        case "Audit":
                            log_settings.DaysToKeep = _originalLogRetentions.AuditLogRetention;
                            break;
                        case "Rule":
                            log_settings.DaysToKeep = _originalLogRetentions.RuleLogRetention;
                            break;
                    }
                }

                _logSettings.Add(log, log_settings);
            }
        }

        /// <summary>
        /// Like the handlers below it, this reads the log name from the Tag of the first selected
        /// tree node and writes the control value into that log's settings. Changes stay in
        /// _logSettings until SaveLogSettings runs.
        /// </summary>
        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count > 0)
            {
                string logType = treeLogs.SelectedNodes[0].Tag as string;
                LogSettings settings = null;
                if (logType != null)
                    settings = _logSettings[logType] as LogSettings;

                if (logType == null || settings == null)
                {
                    return;
                }
                settings.Enabled = chkEnabled.Checked;
            }
        }

        private void chkUserAccessLogging_CheckedChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count > 0)
            {
                string logType = treeLogs.SelectedNodes[0].Tag as string;
                LogSettings settings = null;
                if (logType != null)
                    settings = _logSettings[logType] as LogSettings;

                if (logType == null || settings == null)
                    return;

                settings.EnableUserAccessLogging = chkUserAccessLogging.Checked;
                // The playback window and frame count controls are enabled only while user access
                // logging is on.
                lblPlaybackSeqLength.Enabled = lblSecounds.Enabled = txtPlaybackSequenceLength.Enabled =
                    txtFramesBeforeLogging.Enabled = lblFramesBeforeLogging.Enabled = lblRecords.Enabled = settings.EnableUserAccessLogging;
            }
        }

        private void txtDaysToKeep_ValueChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count > 0)
            {
                string logType = treeLogs.SelectedNodes[0].Tag as string;
                LogSettings settings = null;
                if (logType != null)
                    settings = _logSettings[logType] as LogSettings;

                if (logType == null || settings == null)
                    return;

                // The day count is taken from the editor as an int and is what
                // AnyLogRetentionChanges compares with the original.
                settings.DaysToKeep = (int)txtDaysToKeep.Value;
            }
        }

        private void txtPlaybackSequenceLength_ValueChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count > 0)
            {
                string logType = treeLogs.SelectedNodes[0].Tag as string;
                LogSettings settings = null;
                if (logType != null)
                    settings = _logSettings[logType] as LogSettings;

                if (logType == null || settings == null)
                    return;

                // Stores the playback window length in seconds for the selected log.
                settings.PlaybackSequenceSizeInSec = (int)txtPlaybackSequenceLength.Value;
            }
        }
        private void txtFramesBeforeLogging_ValueChanged(object sender, EventArgs e)
        {
            if (treeLogs.SelectedNodes.Count > 0)
            {
                string logType = treeLogs.SelectedNodes[0].Tag as string;
                LogSettings settings = null;
                if (logType != null)
                    settings = _logSettings[logType] as LogSettings;

                if (logType == null || settings == null)
                    return;

                // Stores the number of frames that come before logging for the selected log.
                settings.LogAuditPlaybackFramesBeforeLogging = (int)txtFramesBeforeLogging.Value;
            }
        }
        #endregion
    }
}
