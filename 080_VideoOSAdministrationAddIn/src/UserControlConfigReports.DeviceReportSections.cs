/*
 * Builds the device sections of a configuration report: PTZ presets and session timeouts, patrol
 * profiles with their positions and transitions, configured and raw events, client settings, and
 * the privacy mask with a rendered preview. Most methods take a ConfigurationReport and a Device.
 * They read the app-wide configuration through StaticApp.App and append headings, tables or bullet
 * lists to the report in the order they are called. Several sections add their heading only once
 * they have content, so a device without events, client rows or matching patrol profiles leaves no
 * empty heading. The privacy mask section uses AddMethodInfoRows for its rows and
 * CreatePrivacyMaskImage for its preview.
 */
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Media;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.LogServer.Communication;
using VideoOS.LogViewer;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF;
using VideoOS.Utilities;
using VideoOS.Utilities.Sorting;
using VideoOS.Vms.Utilities;
using Binding = System.Windows.Data.Binding;
using BorderStyle = Infragistics.Win.UIElementBorderStyle;
using ColumnStyle = System.Windows.Forms.ColumnStyle;
using ComboBox = System.Windows.Forms.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;
using Point = System.Drawing.Point;
using RowStyle = System.Windows.Forms.RowStyle;
using Size = System.Drawing.Size;
using Task = System.Threading.Tasks.Task;
using Device = VideoOS.Common.Integration.Configuration.Device;
using MaskingMethod = VideoOS.Management.Common.MaskingMethod;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;
using PatrollingProfile = VideoOS.Common.Integration.Configuration.PatrollingProfile;
using PatrollingEdge = VideoOS.Common.Integration.PatrollingEdge;
using PatrollingSchema = VideoOS.Common.Integration.PatrollingSchema;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlConfigReports : FrameworkUserControl
	{
		/// <summary>
		/// Always writes the presets heading and the use-presets-from-device row. It then adds the
		/// preset list, or a not-defined text, and finally the PTZ session timeout table.
		/// </summary>
		private static void AddPresetsToDeviceReport(ConfigurationReport report, Device device)
		{
			report.AddHeading1(ConfigReportResources.DevicePresets);
			report.AddHeading2(ConfigReportResources.DevicePresetsPositions);
			var generalProperties = new KeyValueTable();
			generalProperties.SetColumnWidths(2, 3);
			generalProperties.AddRow(ConfigReportResources.UsePresetsFromDevice, GetDevicePresetValue(device) ? ConfigReportResources.Yes : ConfigReportResources.No);
			report.AddTable(generalProperties);

			var presetPositions = new StandardTable();
			presetPositions.SetHeaders(ConfigReportResources.NameHeader, ConfigReportResources.DefaultHeader);
			foreach (var preset in device.Presets)
			{
				presetPositions.AddRow(
					preset.Name,
					preset.IsDefault ? ConfigReportResources.Yes : string.Empty);
			}

			// The preset table is added only when the device has at least one preset. Otherwise a
			// text line stands under the heading instead of an empty table.
			if (presetPositions.RowCount > 0)
				report.AddTable(presetPositions);
			else
				report.AddText(ConfigReportResources.DevicePresetsNotDefined);
			
			
			// A device timeout of -1 means the device has no value of its own, so the system-wide
			// setting in seconds is used. Either value is formatted as a TimeSpan string, so 300
			// seconds becomes "00:05:00".
			string manualSessionTimeout = string.Empty;
			string reservedSessionTimeout = string.Empty;
			if (device.PtzManualSessionTimeout != -1)
			{
				manualSessionTimeout = TimeSpan.FromSeconds(device.PtzManualSessionTimeout).ToString();
			}
			else
			{
				manualSessionTimeout = TimeSpan.FromSeconds(StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzManualSessionTimeoutSec].ValueAsInt32).ToString();
			}
			if (device.PtzReservedSessionTimeout != -1)
			{
				reservedSessionTimeout = TimeSpan.FromSeconds(device.PtzReservedSessionTimeout).ToString();
			}
			else
			{
				reservedSessionTimeout = TimeSpan.FromSeconds(StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.PtzReservedSessionTimeoutSec].ValueAsInt32).ToString();
			}
			
			report.AddHeading2(ConfigReportResources.PtzSessionTimouts);
			var timeoutData = new KeyValueTable();
			timeoutData.SetColumnWidths(2, 3);
			// The reserved-session row appears only when ExtendedPtz is licensed. The
			// manual-session row is always added.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz"))
			{
				timeoutData.AddRow(ConfigReportResources.OptionsGeneralPtzReservedSessionTimeoutSec, reservedSessionTimeout);
			}
			timeoutData.AddRow(ConfigReportResources.OptionsGeneralPtzManualSessionTimeoutSec, manualSessionTimeout);
			report.AddTable(timeoutData);
		}

		/// <summary>
		/// Adds one settings table and one positions/transitions table for each patrol profile
		/// whose IDDevice equals this device's ID. The Patrolling heading is written once, before
		/// the first matching profile, and never when no profile matches.
		/// </summary>
		private static void AddPatrollingToDeviceReport(ConfigurationReport report, Device device)
		{
			var patrolling = false;

			foreach (PatrollingProfile patrollingProfile in StaticApp.App.ServerConfigurationManager.ConfigurationManager.PatrollingProfiles.Values)
			{
				// Profiles whose DataRow is Detached are skipped and do not appear in the report.
				if (patrollingProfile.DataRow.RowState != DataRowState.Detached)
				{
					if (patrollingProfile.IDDevice == device.ID)
					{
						if (! patrolling)
						{
							report.AddHeading1(ConfigReportResources.Patrolling);
							patrolling = true;
						}
						var patrollingSettingsTable = new KeyValueTable();
						patrollingSettingsTable.SetColumnWidths(2, 3);
						patrollingSettingsTable.SuppressTableStyle = true;
						patrollingSettingsTable.AddRow(ConfigReportResources.NameProperty, patrollingProfile.Name);
						// The profile's XML definition is parsed into a schema. That schema
						// supplies the customize-transitions flag, the edges and the end position
						// used for every row below.
						var patrollingSchema = new PatrollingSchema(patrollingProfile.ID);
						patrollingSchema.LoadXml(patrollingProfile.DefinitionAsXml);
						patrollingSettingsTable.AddRow(ConfigReportResources.CustomizeTransitions,
							patrollingSchema.ShowCustomizeTransitions ? ConfigReportResources.Yes : ConfigReportResources.No);
						patrollingSettingsTable.AddRow(ConfigReportResources.GoToSpecificPresetOnFinish,
							patrollingSchema.HasEndPosition ? ConfigReportResources.Yes : ConfigReportResources.No);
						report.AddTable(patrollingSettingsTable);
						
						var transitionsAndPositionsTable = new KeyValueSectionsTable();
						transitionsAndPositionsTable.SetColumnWidths(1, 1, 1);

						int transitionSpeed = 0;

						// Both captions share the TransitionPrefix format, so expected-time and
						// speed rows read alike in every transition section.
						var transitionExpectedTimeCaption = string.Format(CultureInfo.InvariantCulture, ConfigReportResources.TransitionPrefix, ConfigReportResources.TransitionExpectedTime);
						var transitionSpeedCaption = string.Format(CultureInfo.InvariantCulture, ConfigReportResources.TransitionPrefix, ConfigReportResources.TransitionSpeed);
						if (patrollingSchema.ShowCustomizeTransitions)
						{
							transitionsAndPositionsTable.AddSection(ConfigReportResources.InitialTransition);
							transitionsAndPositionsTable.AddRow(transitionExpectedTimeCaption,
								string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, patrollingSchema.InitialTransition.ExpectedTransitionTime.TotalSeconds));

							// PanSpeed is scaled by TransitionSpeedFactor, rounded to an int and
							// clamped between 1 and the factor, then divided back and shown with
							// four decimals. A PanSpeed of 0 therefore prints as 1 divided by the
							// factor, and any speed above 1 prints as 1.0000.
							transitionSpeed = Math.Max(1, Math.Min(Convert.ToInt32(patrollingSchema.InitialTransition.PanSpeed * TransitionSpeedFactor, CultureInfo.CurrentCulture), TransitionSpeedFactor));
							transitionsAndPositionsTable.AddRow(transitionSpeedCaption,
								(Convert.ToDouble(transitionSpeed) / TransitionSpeedFactor).ToString("0.0000", NumberFormatInfo.CurrentInfo));
						}

						// Each edge gives a section for its start preset with that preset's wait
						// time. When transitions are customized, a second section follows for the
						// transition from this preset to the preset of the edge chosen by
						// GetNextPatrollingIndex.
						for (int i = 0; i < patrollingSchema.Edges.Count; i++)
						{
							PatrollingEdge edge = (PatrollingEdge)patrollingSchema.Edges[i];
							transitionsAndPositionsTable.AddSection(GetPresetName(device, edge.StartPosition.Preset.Key));
							transitionsAndPositionsTable.AddRow(ConfigReportResources.PositionWaitTime,
								string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, edge.StartPosition.WaitTime.TotalSeconds));

							if (patrollingSchema.ShowCustomizeTransitions)
							{
								var startPosition = GetPresetName(device, edge.StartPosition.Preset.Key);
								// The transition target is the start preset of the edge at the
								// index returned by GetNextPatrollingIndex, not a field of the
								// current edge.
								var endPosition = GetPresetName(device, ((PatrollingEdge)patrollingSchema.Edges[GetNextPatrollingIndex(i, patrollingSchema.Edges)]).StartPosition.Preset.Key);
								transitionsAndPositionsTable.AddSection(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.TransitionFromTo, startPosition, endPosition));
								transitionsAndPositionsTable.AddRow(transitionExpectedTimeCaption,
									string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, edge.Transition.ExpectedTransitionTime.TotalSeconds));

								transitionSpeed = Math.Max(1, Math.Min(Convert.ToInt32(edge.Transition.PanSpeed * TransitionSpeedFactor, CultureInfo.CurrentCulture), TransitionSpeedFactor));
								transitionsAndPositionsTable.AddRow(transitionSpeedCaption,
									(Convert.ToDouble(transitionSpeed) / TransitionSpeedFactor).ToString("0.0000", NumberFormatInfo.CurrentInfo));
							}
						}
						// The end position section is labelled with the preset name plus a suffix.
						// It shows only the expected time and speed, with no wait time.
						if (patrollingSchema.HasEndPosition)
						{
							transitionsAndPositionsTable.AddSection(GetPresetName(device, patrollingSchema.EndPosition.StartPosition.Preset.Key) + " " + ConfigReportResources.EndPositionSuffix);
							transitionsAndPositionsTable.AddRow(transitionExpectedTimeCaption,
								string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit,
									patrollingSchema.EndPosition.Transition.ExpectedTransitionTime.TotalSeconds));

							transitionSpeed = Math.Max(1, Math.Min(Convert.ToInt32(patrollingSchema.EndPosition.Transition.PanSpeed * TransitionSpeedFactor, CultureInfo.CurrentCulture), TransitionSpeedFactor));
							transitionsAndPositionsTable.AddRow(transitionSpeedCaption,
								(Convert.ToDouble(transitionSpeed) / TransitionSpeedFactor).ToString("0.0000", NumberFormatInfo.CurrentInfo));
						}

						// The table is added for every matching profile, even when the schema gave
						// it no sections.
						report.AddTable(transitionsAndPositionsTable);
					}
				}
			}
		}

		/// <summary>
		/// Reports the device's configured event settings. It collects all event settings of the
		/// device's hardware, narrows them to this device's HWID and event definitions, and builds
		/// one property bag per recognised section. The heading appears only if the resulting table
		/// has rows.
		/// </summary>
		private static void AddEventsToDeviceReport(ConfigurationReport report, Device device)
		{
				DriverSettings driverSettings = GetAllConfiguredEventsSettings(device.IPHardware);
				DriverSettings hwidEvents = GetConfiguredEventsForHwid(device.Definition.Hwid, device.Definition.MainDefinition.Events, driverSettings);
				List<KeyValuePair<string, ReportPropertyBag>> configurations = new List<KeyValuePair<string, ReportPropertyBag>>();
				foreach (String sectionName in hwidEvents.GetSectionNames())
				{
					// Section names must match "event:<digits>|<digits>"; for example,
					// "event:12|3" gives EventHwid "event:12" and event index 3. Names in any
					// other shape are silently skipped.
					Match match = Regex.Match(sectionName, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$");
					if (match.Success)
					{
						EventHwid hwid = new EventHwid(match.Groups["EventHwid"].Value);
						// A section whose HWID has no event definition on this device is dropped,
						// so it never reaches the property table.
						EventDefinition eventDefinition = device.Definition.Events.Find(hwid);
						if (eventDefinition != null)
						{
							// The index is parsed with invariant number formatting. The regex has
							// already guaranteed it is digits only, though a very long digit run
							// would overflow int.Parse.
							int eventIndex = int.Parse(match.Groups["EventIndex"].Value, NumberFormatInfo.InvariantInfo);
							ReportPropertyBag bag = CreateEventPropertyBag(device.IPHardware.EventSettings, eventDefinition, eventIndex);
							configurations.Add(new KeyValuePair<string, ReportPropertyBag>(eventDefinition.DisplayNameResolved, bag));
						}
					}
				}
				KeyValueSectionsTable eventTable = CreateEventPropertyTable(configurations);
				if (eventTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.DeviceEvents);
					report.AddTable(eventTable);
				}
		}

		/// <summary>
		/// Lists every event definition of the device by its resolved display name as bullets,
		/// without any settings. The heading and list are added only when at least one definition
		/// exists.
		/// </summary>
		private static void AddICPEventsToDeviceReport(ConfigurationReport report, Device device)
		{
			//Add raw event
			var deviceEvents = new List<string>();
			foreach (var evtDef in device.Definition.Events)
			{
				deviceEvents.Add(evtDef.DisplayNameResolved);
			}
			if (deviceEvents.Count > 0)
			{
				var eventBullets = new BulletCollection();
				// Names are sorted with AlphanumericComparatorFast before bullets are built, so
				// bullet order follows that comparer rather than definition order.
				deviceEvents.Sort((x,y) => AlphanumericComparatorFast.CompareStrings(x,y));
				deviceEvents.ForEach(e => eventBullets.Add(new Bullet(e)));
				report.AddHeading1(ConfigReportResources.DeviceEvents);
				report.AddBulletCollection(eventBullets);
			}
		}

		/// <summary>
		/// Lists the events of a hardware unit rather than a device. Preconfigured events use their
		/// own display name. Any other event is listed under the name of an event type from the
		/// offline configuration.
		/// </summary>
		private static void AddICPEventsToHardwareReport(ConfigurationReport report, IPHardware hardware)
		{
			var deviceEvents = new List<string>();
			// The lazy Cast sequence is enumerated again by FirstOrDefault for each
			// non-preconfigured definition.
			IEnumerable<EventType> existingEventTypes = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes.Values.Cast<EventType>();
			foreach (var evtDef in hardware.Definition.Events)
			{
				if (evtDef.Capabilities.FindByTypeReferenceId(VideoOS.Common.Integration.Definition.TypeReferenceIds.EventPreconfigured) != null)
				{
					deviceEvents.Add(evtDef.DisplayNameResolved);
				}
				else
				{
					// The match compares the event type's GeneratorId with the definition's base
					// reference id, ignoring case. Definitions with no matching event type are
					// left out of the list.
					EventType eventTypeMatch = existingEventTypes.FirstOrDefault(et => et.GeneratorId.Equals(evtDef.Base.referenceid, StringComparison.OrdinalIgnoreCase));
					if (eventTypeMatch != null)
					{
						deviceEvents.Add(eventTypeMatch.Name);
					}
				}
			}
			if (deviceEvents.Count > 0)
			{
				var eventBullets = new BulletCollection();
				deviceEvents.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x, y));
				deviceEvents.ForEach(e => eventBullets.Add(new Bullet(e)));
				report.AddHeading1(ConfigReportResources.DeviceEvents);
				report.AddBulletCollection(eventBullets);
			}
		}

		/// <summary>
		/// Collects the client-side rows: live multicast (only when Multicast is licensed), related
		/// microphone, speaker and metadata devices, and the shortcut. The Client heading and table
		/// are added only when at least one row was produced.
		/// </summary>
		private static void AddClientInfoToDeviceReport(ConfigurationReport report, Device device)
		{
			var clientInfo = new KeyValueTable();
			clientInfo.SetColumnWidths(2, 3);

			if (StaticApp.App.FeatureManager.IsFeatureLicensed("Multicast"))
			{
				clientInfo.AddRow(ConfigReportResources.LiveMulticast, device.MulticastEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
			}

			// Empty related-device names are skipped below, so an unset microphone or speaker adds
			// no row.
			GetRelatedDevices(device, out string relatedMicrophoneDeviceName, out string relatedSpeakerDeviceName, out IList<string> relatedMetadataDeviceNames);
			if (!string.IsNullOrEmpty(relatedMicrophoneDeviceName))
			{
				clientInfo.AddRow(ConfigReportResources.RelatedMicrophone, relatedMicrophoneDeviceName);
			}
			if (!string.IsNullOrEmpty(relatedSpeakerDeviceName))
			{
				clientInfo.AddRow(ConfigReportResources.RelatedSpeaker, relatedSpeakerDeviceName);
			}

			// Only the first metadata row carries the caption; later rows get an empty key, so the
			// devices read as one grouped entry. With two names A and B, the rows are ("Related
			// metadata", A) and ("", B).
			var isFirstCaption = true;
			foreach (var relatedMetadataDeviceName in relatedMetadataDeviceNames)
			{
				if (isFirstCaption)
				{
					clientInfo.AddRow(ConfigReportResources.RelatedMetadata, relatedMetadataDeviceName);
					isFirstCaption = false;
				}
				else
				{
					clientInfo.AddRow(string.Empty, relatedMetadataDeviceName);
				}
			}

			if (!string.IsNullOrEmpty(device.Shortcut))
			{
				clientInfo.AddRow(ConfigReportResources.Shortcut, device.Shortcut);
			}

			if (clientInfo.RowCount > 0)
			{
				report.AddHeading1(ConfigReportResources.Client);
				report.AddTable(clientInfo);
			}
		}
		
		/// <summary>
		/// Loads the device's PrivacyProtection by device ID and always writes the privacy mask
		/// heading. It then reports either disabled, enabled with a preview image, enabled but not
		/// supported, or enabled but empty.
		/// </summary>
		private static void AddPrivacyMaskToDeviceReport(ConfigurationReport report, Device device)
		{
			var privacyProtection = StaticApp.App.VmoClient.Repositories.GetObjectById<PrivacyProtection>(device.ID, true);

			report.AddHeading1(ConfigReportResources.PrivacyMaskHeader);

			// When protection is disabled, a single "No" row is written and the method returns
			// before the mask is read.
			if (!privacyProtection.Enabled)
			{
				var privacyProtectionTable = new KeyValueTable();
				privacyProtectionTable.SetColumnWidths(2, 3);
				privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskEnabled, ConfigReportResources.No);
				report.AddTable(privacyProtectionTable);
				return;
			}

			// A mask counts as defined only if it has at least one method and at least one method
			// has cells. Otherwise the empty-mask branch reports the size and an empty note.
			if (privacyProtection.Mask.Methods.Any() && !privacyProtection.Mask.Methods.All(m => m.Cells.Count() == 0))
			{
				// Only methods that pass ValidateMethods get the image table. Failing methods
				// produce the size row plus a not-supported row.
				if (PrivacyProtectionValidator.ValidateMethods(privacyProtection.Mask.Methods))
				{
					var maskSize = (int)privacyProtection.Mask.Size;
					var privacyProtectionTable = new KeyValueImageTable();
					privacyProtectionTable.SetColumnWidths(2, 3, 3);
					privacyProtectionTable.MinRowCount = 9;

					CompositeGrid privacyMaskGrid = new CompositeGrid(privacyProtection.Mask.Size);
					// The first non-removable method is treated as the permanent mask and the
					// first removable one as the removable mask. Either may be null, and
					// AddMethodInfoRows then writes nothing for it.
					var solidGrid = privacyProtection.Mask.Methods.FirstOrDefault(m => !m.Removable);
					var removableGrid = privacyProtection.Mask.Methods.FirstOrDefault(m => m.Removable);
					privacyMaskGrid.SetMask(solidGrid, removableGrid);

					privacyProtectionTable.Image = CreatePrivacyMaskImage(privacyMaskGrid);
					privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskEnabled, ConfigReportResources.Yes);
					// The size is printed as a square from one number, so a size of 8 shows as "8
					// x 8".
					privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskSize, string.Format(CultureInfo.CurrentCulture, "{0} x {0}", maskSize));

					AddMethodInfoRows(ConfigReportResources.PrivacyMaskPermanentMaskTitle, solidGrid, privacyProtectionTable);
					AddMethodInfoRows(ConfigReportResources.PrivacyMaskRemovableMaskTitle, removableGrid, privacyProtectionTable);

					report.AddTable(privacyProtectionTable);
				}
				else
				{
					var maskSize = (int)privacyProtection.Mask.Size;
					var privacyProtectionTable = new KeyValueTable();
					privacyProtectionTable.SetColumnWidths(2, 3);
					privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskEnabled, ConfigReportResources.Yes);
					privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskSize, string.Format(CultureInfo.CurrentCulture, "{0} x {0}", maskSize));

					privacyProtectionTable.AddRow(string.Empty, ConfigReportResources.PrivacyMaskNotSupported);

					report.AddTable(privacyProtectionTable);
				}
			}
			else
			{
				var maskSize = (int)privacyProtection.Mask.Size;
				var privacyProtectionTable = new KeyValueTable();
				privacyProtectionTable.SetColumnWidths(2, 3);
				privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskEnabled, ConfigReportResources.Yes);
				privacyProtectionTable.AddRow(ConfigReportResources.PrivacyMaskSize, string.Format(CultureInfo.CurrentCulture, "{0} x {0}", maskSize));

				privacyProtectionTable.AddRow(string.Empty, ConfigReportResources.PrivacyMaskEmpty);

				report.AddTable(privacyProtectionTable);
			}
		}

		/// <summary>
		/// Appends a blank spacer row and a title row, then one row describing the method. Blur
		/// methods show their level through a format resource, and solid methods show fixed text. A
		/// null method adds nothing; a method of any other type gets only the spacer and the title.
		/// </summary>
		private static void AddMethodInfoRows(string title, MaskingMethod method, KeyValueImageTable table)
		{
			if (method != null)
			{
				table.AddRow(string.Empty, string.Empty);
				table.AddRow(title, string.Empty);
				if (method is BlurMaskingMethod blurMethod)
				{
					table.AddRow(ConfigReportResources.PrivacyMaskMethodInfoName,
						string.Format(CultureInfo.CurrentCulture, ConfigReportResources.PrivacyMaskBlurMaskValue, blurMethod.Level));
				}
				if (method is SolidMaskingMethod)
				{
					table.AddRow(ConfigReportResources.PrivacyMaskMethodInfoName, ConfigReportResources.PrivacyMaskSolidMaskValue);
				}
			}
		}

		/// <summary>
		/// Renders a 320 by 240 preview of the mask. It fills a light gray background, then lets
		/// PreviewImageEditor draw the grid and the mask overlay on top. The mask and grid colors
		/// use alpha 115 of 255, so the background shows through them.
		/// </summary>
		private static Bitmap CreatePrivacyMaskImage(CompositeGrid grid)
		{
			var backgroundColor = Color.FromArgb(255, Color.LightGray);
			var removableMaskColor = Color.FromArgb(115, 192, 0, 192);
			var solidMaskColor = Color.FromArgb(115, 0, 192, 0);
			var gridColor = Color.FromArgb(115, Color.MediumBlue);

			using (var image = new Bitmap(320, 240))
			{
				// The Graphics and brush are disposed right after the fill, so the editor receives
				// the already painted bitmap.
				using (var imageGraphics = Graphics.FromImage(image))
				using (var backgroundBrush = new SolidBrush(backgroundColor))
				{
					imageGraphics.FillRectangle(backgroundBrush, 0, 0, image.Width, image.Height);
				}
				using (var editor = new PreviewImageEditor(grid, removableMaskColor, solidMaskColor, gridColor, 1))
				{
					// The preview size passed here matches the bitmap's own 320 by 240, so the
					// overlay covers the whole image.
					editor.UpdatePreviewImage(image, new SizeF(320, 240));
					editor.CreateGridAndMaskOverlay(true, true);

					return editor.GetRenderedImage(true);
				}
			}
		}
	}
}
