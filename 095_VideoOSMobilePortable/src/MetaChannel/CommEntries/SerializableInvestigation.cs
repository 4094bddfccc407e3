/*
 * Converts investigation entries into trees of SerializableItem nodes and rebuilds implementer
 * objects from such trees. An investigation item holds its times, state and audio flag as string
 * properties. It gets one child per camera, a nested Investigation-typed child for the previous
 * parameters, export-id properties and, when asked, export package children. Camera children also
 * take a name and source size from the provider, queried by camera id. The reading methods walk
 * the same tree and pick children by item type, so the type set on each child is what links
 * writing and reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries 
{
    /// <summary>
    /// class for Investigation serialization
    /// </summary>
    public class SerializableInvestigation
    {
        /// <summary>
        /// Investigation properties
        /// </summary>
        public const string Username = "Username";
        /// <summary>
        /// These key names are shared by the extended GetItem and GetImplementerExt, so both sides
        /// read and write the same property names.
        /// </summary>
        public const string FullUserName = "FullUserName";
        public const string UserSid = "UserSid";
        public const string ServerId = "ServerId";

        #region Convertion procedures

        /// <summary>
        /// ToList runs the conversion at once, so the provider is called during this call and not
        /// on later enumeration.
        /// </summary>
        public static List<SerializableItem> GetItems(IEnumerable<IInvestigationEntryExt> investigations,
            InvestigationCameraParamsProvider provider, bool includePackages = false)
        {
            return investigations.Select(entry => GetItem(entry, provider, includePackages)).ToList();
        }

        /// <summary>
        /// Overloads are chosen by the static element type, so extended entries passed through a
        /// sequence typed as IInvestigationEntry are written without their user and server
        /// properties.
        /// </summary>
        public static List<SerializableItem> GetItems(IEnumerable<IInvestigationEntry> investigations,
            InvestigationCameraParamsProvider provider, bool includePackages = false)
        {
            return investigations.Select(entry => GetItem(entry, provider, includePackages)).ToList();
        }

        public static SerializableItem GetItem(IInvestigationEntryExt entry,
            InvestigationCameraParamsProvider provider, bool includePackages = false)
        {
            // The cast selects the base overload instead of recursing into this one; the user keys
            // are then added to its result, and the base never writes these keys, so Add finds no
            // duplicates.
            var item = GetItem((IInvestigationEntry) entry, provider, includePackages);
            item.Properties.Add(Username, entry.Username);
            item.Properties.Add(FullUserName, entry.FullUserName);
            item.Properties.Add(UserSid, entry.UserSid);
            // Written as Guid text; GetImplementerExt parses it back with the Guid constructor.
            item.Properties.Add(ServerId, entry.ServerId.ToString());
            return item;
        }

        public static SerializableItem GetItem(IInvestigationEntry entry,
            InvestigationCameraParamsProvider provider, bool includePackages = false)
        {
            // Times go out through ToMilisecString and come back through TimeConverter.FromString;
            // State and Status go out as descriptions and come back through EnumConverter.
            var item = new SerializableItem {Id = entry.Id, Name = entry.Name};
            item.SetItemType(SerializableItemTypes.Investigation);
            item.Properties.Add("StartTime", entry.StartTime.ToMilisecString());
            item.Properties.Add("EndTime", entry.EndTime.ToMilisecString());
            item.Properties.Add("State", entry.State.GetDescription());
            item.Properties.Add("Status", entry.Status.GetDescription());
            item.Properties.Add("StatusProgress", entry.StatusProgress.ToString());
            item.Properties.Add("CreatedAt", entry.CreatedAt.ToMilisecString());
            item.Properties.Add("ModifiedAt", entry.ModifiedAt.ToMilisecString());
            item.Properties.Add("CreatedBy", entry.CreatedBy);
            item.Properties.Add("ContainsAudio", entry.ContainsAudio.BoolConvertionTo());

            // The key is left out when there is no expiration, so the reader leaves ExpirationTime
            // at its default.
            if (entry.ExpirationTime.HasValue)
            {
                item.Properties.Add("ExpirationTime", entry.ExpirationTime.Value.ToMilisecString());
            }
            // A null camera list writes no camera children; the reader then produces an empty
            // list, not null.
            if (entry.Cameras != null)
            {
                item.Children.AddRange(GetItems(entry.Cameras, provider));
            }
            if (entry.PreviousParams != null)
            {
                // Called without includePackages, so the nested previous-parameters item never
                // carries package children.
                item.Children.Add(GetItem(entry.PreviousParams, provider));
            }
            // A null Exports makes FillExportsItem return WrongInputParameter without adding keys;
            // the return code is not checked here.
            FillExportsItem(item, entry.Exports);
            // Packages are written only on request, and null package entries are skipped.
            if (includePackages && entry.ExportEntries != null)
            {
                if (entry.ExportEntries.Any(e => e != null))
                    item.Children.AddRange(SerializableExport.GetItems(entry.ExportEntries.Where(e => e != null)));
            }
            return item;
        }

        public static IEnumerable<SerializableItem> GetItems(IEnumerable<IInvestigationCamera> cameras,
            InvestigationCameraParamsProvider provider)
        {
            // Materialised with ToList although typed as IEnumerable, so the provider runs now for
            // every camera.
            return cameras.Select(camera => GetItem(camera, provider)).ToList();
        }

        public static SerializableItem GetItem(IInvestigationCamera camera, InvestigationCameraParamsProvider provider)
        {
            var item = new SerializableItem {Id = camera.CameraId, Name = camera.CameraName};
            // An empty Guid stands for no linked device, so the key is omitted and the reader
            // keeps its default.
            if (camera.RelatedMicrophone != Guid.Empty)
            {
                item.Properties.Add("RelatedMicrophone", camera.RelatedMicrophone.ToString());
            }
            if (camera.RelatedSpeaker != Guid.Empty)
            {
                item.Properties.Add("RelatedSpeaker", camera.RelatedSpeaker.ToString());
            }

            item.SetItemType(SerializableItemTypes.Camera);
            // The camera itself supplies the export ids, so each camera child carries its own
            // export-id keys.
            FillExportsItem(item, camera);
            // Runs after Id is set, because the provider is queried with the item's Id; it may
            // also replace the Name set above.
            FillCameraItem(item, provider);

            return item;
        }

        /// <summary>
        /// Returns WrongInputParameter if either argument is null, otherwise Ok. Empty ids are
        /// skipped, so an export set with all ids empty adds nothing and still returns Ok. Calling
        /// it twice on one item throws on the duplicate key.
        /// </summary>
        public static ErrorCodes FillExportsItem(SerializableItem item, IInvestigationExports exports)
        {
            var retCode = ErrorCodes.WrongInputParameter;
            if (item != null && exports != null)
            {
                if (exports.OriginDbExportId != Guid.Empty)
                {
                    item.Properties.Add("OriginDbExportId", exports.OriginDbExportId.ToString());
                }
                if (exports.DbExportId != Guid.Empty)
                {
                    item.Properties.Add("DbExportId", exports.DbExportId.ToString());
                }
                if (exports.AviExportId != Guid.Empty)
                {
                    item.Properties.Add("AviExportId", exports.AviExportId.ToString());
                }
                if (exports.MkvExportId != Guid.Empty)
                {
                    item.Properties.Add("MkvExportId", exports.MkvExportId.ToString());
                }
                if (exports.JpegExportId != Guid.Empty)
                {
                    item.Properties.Add("JpegExportId", exports.JpegExportId.ToString());
                }
                if (exports.PngExportId != Guid.Empty)
                {
                    item.Properties.Add("PngExportId", exports.PngExportId.ToString());
                }
                if (exports.BinaryExportId != Guid.Empty)
                {
                    item.Properties.Add("BinaryExportId", exports.BinaryExportId.ToString());
                }

                retCode = ErrorCodes.Ok;
            }
            return retCode;
        }

        /// <summary>
        /// Leaves the item unchanged when the provider is null or returns null. The name is
        /// replaced only by non-blank text. SrcWidth and SrcHeight are not read back by
        /// GetCameraImplementer.
        /// </summary>
        public static void FillCameraItem(SerializableItem cameraItem, InvestigationCameraParamsProvider provider)
        {
            IInvestigationCameraParams cameraParams = null;
            if (provider != null)
            {
                cameraParams = provider.Invoke(cameraItem.Id);
            }
            if (cameraParams != null)
            {
                if(!string.IsNullOrWhiteSpace(cameraParams.Name))
                {
                    cameraItem.Name = cameraParams.Name;
                }
                cameraItem.Properties.Add("SrcWidth", cameraParams.SrcWidth);
                cameraItem.Properties.Add("SrcHeight", cameraParams.SrcHeight);
            }
        }

        /// <summary>
        /// Returns null for a null item or one not typed Investigation. Each field is set only when
        /// its key is present. Malformed text still throws, for example a non-numeric
        /// StatusProgress in Convert.ToInt32.
        /// </summary>
        public static InvestigationEntryImplementer GetImplementer(SerializableItem investigationItem)
        {
            InvestigationEntryImplementer entry = null;
            if (investigationItem != null && SerializableItemTypes.Investigation == investigationItem.GetItemType())
            {
                entry = new InvestigationEntryImplementer();
                entry.Id = investigationItem.Id;
                entry.Name = investigationItem.Name;
                var propertyBag = investigationItem.Properties;
                if (propertyBag.ContainsKey("StartTime"))
                {
                    entry.StartTime = TimeConverter.FromString(propertyBag["StartTime"]);
                }
                if (propertyBag.ContainsKey("EndTime"))
                {
                    entry.EndTime = TimeConverter.FromString(propertyBag["EndTime"]);
                }
                if (propertyBag.ContainsKey("State"))
                {
                    entry.State = propertyBag["State"].EnumConverter<InvestigationState>();
                }
                if (propertyBag.ContainsKey("Status"))
                {
                    entry.Status = propertyBag["Status"].EnumConverter<InvestigationSatus>();
                }
                if (propertyBag.ContainsKey("StatusProgress"))
                {
                    entry.StatusProgress = Convert.ToInt32(propertyBag["StatusProgress"]);
                }
                if (propertyBag.ContainsKey("CreatedAt"))
                {
                    entry.CreatedAt = TimeConverter.FromString(propertyBag["CreatedAt"]);
                }
                if (propertyBag.ContainsKey("ModifiedAt"))
                {
                    entry.ModifiedAt = TimeConverter.FromString(propertyBag["ModifiedAt"]);
                }
                if (propertyBag.ContainsKey("CreatedBy"))
                {
                    entry.CreatedBy = propertyBag["CreatedBy"];
                }
                if (propertyBag.ContainsKey("ContainsAudio"))
                {
                    entry.ContainsAudio = propertyBag["ContainsAudio"].BoolConvertion();
                }
                if (propertyBag.ContainsKey("ExpirationTime"))
                {
                    entry.ExpirationTime = TimeConverter.FromString(propertyBag["ExpirationTime"]);
                }
                // Children are already filtered to Camera type, so GetCameraImplementer returns an
                // object for each of them and the list has no nulls.
                var cameras =
                    (from serializableItem in investigationItem.Children
                        where serializableItem.GetItemType() == SerializableItemTypes.Camera
                        select GetCameraImplementer(serializableItem)).ToList();
                entry.Cameras = cameras;
                // Each Investigation child is converted in full, including its own children, but
                // only the first is kept; with two such children, the second is ignored.
                var params1 =
                    (from serializableItem in investigationItem.Children
                        where serializableItem.GetItemType() == SerializableItemTypes.Investigation
                        select GetImplementer(serializableItem)).ToList();
                if (params1.Count > 0)
                {
                    entry.PreviousParams = params1.First();
                }
                // Exports is always set, even when the item has no export keys, unlike the writer,
                // which skips a null Exports.
                var exports = new InvestigationExportsImplementer();
                FillInvestigationExports(exports, investigationItem);
                entry.Exports = exports;
                // ExportEntries is always a list, empty when no Export-typed children exist,
                // whatever includePackages was at write time.
                var packages = (from serializableItem in investigationItem.Children
                    where serializableItem.GetItemType() == SerializableItemTypes.Export
                    select SerializableExport.GetImplementer(serializableItem)).ToList();
                entry.ExportEntries = packages;
            }
            return entry;
        }

        /// <summary>
        /// Returns null for a null item or one not typed Camera. Both Guid.Parse calls share one
        /// try block, so a malformed microphone value also stops the speaker value from being read,
        /// and the error is dropped.
        /// </summary>
        public static InvestigationCameraImplementer GetCameraImplementer(SerializableItem cameraItem)
        {
            InvestigationCameraImplementer camera = null;
            if (cameraItem != null && SerializableItemTypes.Camera == cameraItem.GetItemType())
            {
                camera = new InvestigationCameraImplementer();
                camera.CameraId = cameraItem.Id;
                camera.CameraName = cameraItem.Name;
                try
                {
                    // Each audio link is read when its own key is present, so a camera written
                    // with only one of them keeps that one.
                    if (cameraItem.Properties.ContainsKey("RelatedMicrophone"))
                    {
                        camera.RelatedMicrophone = Guid.Parse(cameraItem.Properties["RelatedMicrophone"]);
                    }
                    if (cameraItem.Properties.ContainsKey("RelatedSpeaker"))
                    {
                        camera.RelatedSpeaker = Guid.Parse(cameraItem.Properties["RelatedSpeaker"]);
                    }
                }
                catch (Exception)
                {
                }

                // Export ids are parsed outside the try block, so a malformed export id throws
                // from here.
                FillInvestigationExports(camera, cameraItem);
            }
            return camera;
        }

        /// <summary>
        /// Reverse of FillExportsItem: absent keys leave the field as it was. The Guid constructor
        /// throws FormatException on malformed text. Returns WrongInputParameter for null arguments
        /// and Ok otherwise.
        /// </summary>
        public static ErrorCodes FillInvestigationExports(InvestigationExportsImplementer exports, SerializableItem item)
        {
            var retCode = ErrorCodes.WrongInputParameter;
            if (item != null && exports != null)
            {
                var bag = item.Properties;

                if (bag.ContainsKey("OriginDbExportId"))
                {
                   exports.OriginDbExportId = new Guid(bag["OriginDbExportId"]);
                }
                if (bag.ContainsKey("DbExportId"))
                {
                   exports.DbExportId = new Guid(bag["DbExportId"]);
                }
                if (bag.ContainsKey("AviExportId"))
                {
                   exports.AviExportId = new Guid(bag["AviExportId"]);
                }
                if (bag.ContainsKey("MkvExportId"))
                {
                   exports.MkvExportId = new Guid(bag["MkvExportId"]);
                }
                if (bag.ContainsKey("JpegExportId"))
                {
                   exports.JpegExportId = new Guid(bag["JpegExportId"]);
                }
                if (bag.ContainsKey("PngExportId"))
                {
                   exports.PngExportId = new Guid(bag["PngExportId"]);
                }
                if (bag.ContainsKey("BinaryExportId"))
                {
                   exports.BinaryExportId = new Guid(bag["BinaryExportId"]);
                }

                retCode = ErrorCodes.Ok;
            }
            return retCode;
        }

        /// <summary>
        /// The base conversion runs first, so a null or non-Investigation item yields null.
        /// Otherwise the base result is copied with InitFromEntry and the user and server keys are
        /// laid over it.
        /// </summary>
        public static InvestigationEntryImplementerExt GetImplementerExt(SerializableItem investigationItem)
        {
            InvestigationEntryImplementerExt entry = null;
            var implementer = GetImplementer(investigationItem);
            if (implementer != null)
            {
                entry = new InvestigationEntryImplementerExt();
                entry.InitFromEntry(implementer);

                var propertyBag = investigationItem.Properties;

                if (propertyBag.ContainsKey(Username))
                {
                    entry.Username=propertyBag[Username];
                }
                if (propertyBag.ContainsKey(FullUserName))
                {
                    entry.FullUserName = propertyBag[FullUserName];
                }
                if (propertyBag.ContainsKey(UserSid))
                {
                    entry.UserSid = propertyBag[UserSid];
                }
                if (propertyBag.ContainsKey(ServerId))
                {
                    // Malformed ServerId text throws from the Guid constructor.
                    entry.ServerId = new Guid(propertyBag[ServerId]);
                }
           }
            return entry;
        }

        /// <summary>
        /// A null sequence gives an empty list instead of null; null or non-Investigation elements
        /// appear as null entries in the result.
        /// </summary>
        public static IEnumerable<InvestigationEntryImplementer> GetImplementersList(
            IEnumerable<SerializableItem> investigationItems)
        {
            if (investigationItems != null)
            {
                return investigationItems.Select(serializableItem => GetImplementer(serializableItem)).ToList();
            }
            return new List<InvestigationEntryImplementer>();
        }

        /// <summary>
        /// Same null handling as GetImplementersList, through the extended reader.
        /// </summary>
        public static IEnumerable<InvestigationEntryImplementerExt> GetImplementersExtList(
            IEnumerable<SerializableItem> investigationItems)
        {
            if (investigationItems != null)
            {
                return investigationItems.Select(serializableItem => GetImplementerExt(serializableItem)).ToList();
            }
            return new List<InvestigationEntryImplementerExt>();
        }
        #endregion
    }
}
