/*
 * Serves the plate list operations from the database by passing each call to a list, plate or
 * lookup query handler, all built on one DatabaseManager. Write operations also post platform
 * messages through EnvironmentManager: list changes send a configuration-changed indication for
 * the plate list kind and a named LPR indication, and plate changes send a named indication with
 * the list id and plates. Reads pass straight through, except that the list of lists is empty
 * until the database is initialized.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Authentication;
using VideoOS.EventServer.Authentication.Data;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Search;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.PlateLists.DB;
using VideoOS.LPR.Plugin.PlateLists.DB.QueryHandlers;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.PlateLists
{
    public class DBLicensePlateLists : ILicensePlateLists
    {
        private readonly DatabaseManager _databaseManager;
        private ListQueryHandler _listQueryHandler;
        private PlateQueryHandler _plateQueryHandler;
        private LookupQueryHandler _lookupQueryHandler;

        /// <summary>
        /// The handlers share this manager, so they see the same initialization state and
        /// connection string.
        /// </summary>
        public DBLicensePlateLists(DatabaseManager databaseManager)
        {
            _databaseManager = databaseManager;
            _listQueryHandler = new ListQueryHandler(_databaseManager);
            _plateQueryHandler = new PlateQueryHandler(_databaseManager);
            _lookupQueryHandler = new LookupQueryHandler(_databaseManager);
        }

        public bool IsInitialized
        {
            get
            {
                return _databaseManager.IsInitialized;
            }
        }

        public DatabaseManager DatabaseManager
        {
            get
            {
                return _databaseManager;
            }
        }

        /// <summary>
        /// Returns true whenever it returns; a handler failure surfaces as an exception before any
        /// message is posted.
        /// </summary>
        public bool AddLicensePlateList(Guid id, string name)
        {
            _listQueryHandler.AddLicensePlateList(id, name);

            // Notify management client to update tree view
            var fqid = new FQID(new ServerId("N/A", "unknown", 80, Guid.Empty), FolderType.No, Constants.PlateListKind); // ObjectId is empty
            // The FQID carries only the plate list kind with an empty server guid, so receivers
            // refresh the whole kind rather than one list.
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.ConfigurationChangedIndication, fqid));
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlateListAddedIndication", new Tuple<Guid, string>(id, name)));
            return true;
        }

        public bool DeleteLicensePlateList(Guid id)
        {
            // Goes through the batch path so the same messages are posted, here with a one-element
            // id array.
            DeleteLicensePlateLists(new[] { id });
            return true;
        }

        public void DeleteLicensePlateLists(Guid[] ids)
        {
            _listQueryHandler.DeleteLicensePlateLists(ids);

            // Notify management client to update tree view
            var fqid = new FQID(new ServerId("N/A", "unknown", 80, Guid.Empty), FolderType.No, Constants.PlateListKind); // ObjectId is empty
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.ConfigurationChangedIndication, fqid));
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlateListDeletedIndication", ids));
        }

        public void RenameLicensePlateList(Guid id, string name)
        {
            _listQueryHandler.RenameLicensePlateList(id, name);

            // Notify management client to update tree view
            var fqid = new FQID(new ServerId("N/A", "unknown", 80, Guid.Empty), FolderType.No, Constants.PlateListKind); // ObjectId is empty
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.ConfigurationChangedIndication, fqid));
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlateListRenamedIndication", new Tuple<Guid, string>(id, name)));
        }

        /// <summary>
        /// Posts the same renamed indication as RenameLicensePlateList with the new name; property
        /// definitions and trigger events are not in the message.
        /// </summary>
        public bool ModifyLicensePlateList(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents)
        {
            _listQueryHandler.ModifyLicensePlateList(id, name, propertyDefinitions, triggerEvents);

            // Notify management client and client to update tree view
            var fqid = new FQID(new ServerId("N/A", "unknown", 80, Guid.Empty), FolderType.No, Constants.PlateListKind); // ObjectId is empty
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.ConfigurationChangedIndication, fqid));
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlateListRenamedIndication", new Tuple<Guid, string>(id, name)));
            return true;
        }

        public int AddLicensePlates(Guid listId, LicensePlateInfo[] licensePlateInfos)
        {
            // Rejects the whole batch, writing nothing, if the array is null or any entry lacks a
            // plate, registration number or property array, has more than 5 properties, or has a
            // column index outside 0 to 4.
            if (licensePlateInfos == null ||
                licensePlateInfos.Any(p => (p.LicensePlate == null || p.LicensePlate.RegistrationNumber == null || p.Properties == null || p.Properties.Length > 5 || p.Properties.Any(prop => prop.ColumnIndex < 0 || prop.ColumnIndex > 4))))
            {
                throw new ArgumentException("Invalid license plate infos");
            }

            // A registration number containing any ? goes to the wildcard handler, so AB?123 is a
            // wildcard plate and AB1234 an explicit one.
            var wildcardPlates = licensePlateInfos.Where(p => p.LicensePlate.RegistrationNumber.Contains("?")).ToArray();
            // Except is a set operation, so repeated entries that compare equal reach the explicit
            // handler only once.
            var explicitPlates = licensePlateInfos.Except(wildcardPlates).ToArray();

            int newEntries = _plateQueryHandler.AddLicensePlates(listId, explicitPlates);
            // The two handler counts are summed and returned after the added indication, which
            // lists every submitted registration number, wildcard or not.
            newEntries += _plateQueryHandler.AddWildcardLicensePlates(listId, wildcardPlates);

            // Notify web client some plates were added
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlatesAddedIndication", new Tuple<Guid, string[]>(listId, licensePlateInfos.Select(p => p.LicensePlate.RegistrationNumber).ToArray())));

            return newEntries;
        }

        public int DeleteLicensePlates(Guid listId, string[] licensePlates)
        {
            // The indication is posted before the handler runs, so it is sent even when the delete
            // then throws.
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlatesDeletedIndication", new Tuple<Guid, string[]>(listId, licensePlates)));
            return _plateQueryHandler.DeleteLicensePlates(listId, licensePlates);
        }

        public int ClearLicensePlates(Guid listId)
        {
            // As with deletes, the cleared indication goes out before the handler call.
            EnvironmentManager.Instance.PostMessage(new Message("LPR.LicensePlatesClearedIndication", listId));
            return _plateQueryHandler.ClearLicensePlates(listId);
        }

        public LicensePlateList[] GetLicensePlateLists()
        {
            // Returns an empty array instead of calling the handler while the database is still
            // being set up.
            return IsInitialized ? _listQueryHandler.GetLicensePlateLists() : new LicensePlateList[] { };
        }

        public LicensePlateInfo[] GetLicensePlates(Guid listId, int startIndex, int count, string searchFilter)
        {
            return _plateQueryHandler.GetLicensePlates(listId, startIndex, count, searchFilter);
        }

        public int GetLicensePlateCount(Guid listId, string searchFilter)
        {
            return _plateQueryHandler.GetLicensePlateCount(listId, searchFilter);
        }

        public LookupLicensePlateResult[] LookupLicensePlates(string[] licensePlates)
        {
            // Keeps only Item1 and drops the unregistered plate list result that the next method
            // returns.
            return _lookupQueryHandler.LookupLicensePlates(licensePlates).Item1;
        }

        public Tuple<LookupLicensePlateResult[], LookupLicensePlateResult> LookupLicensePlatesWithUnregisteredPlateList(string[] licensePlates)
        {
            return _lookupQueryHandler.LookupLicensePlates(licensePlates);
        }

        public LicensePlateLookupResultGroup[] LookupLicensePlates(LicensePlateLookupGroup[] lookupGroups)
        {
            return _lookupQueryHandler.LookupLicensePlates(lookupGroups);
        }

        public Task<Tuple<EventLine[], Guid>> SearchLicensePlateEventsAsync(SearchFilter filter, UserId userId)
        {
            // Only the user's SIDs from AllSids are passed on to the handler.
            return _lookupQueryHandler.SearchLicensePlateEventsAsync(filter, userId.AllSids);
        }
    }
}
