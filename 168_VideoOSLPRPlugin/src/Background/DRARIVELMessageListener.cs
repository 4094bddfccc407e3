/*
 * Bridges platform messages to the license plate list store. Init registers one receiver per
 * message id, each routed to a private handler, and Close unregisters the same eight handles.
 * Every handler checks the message and the type of its payload, and calls the store only when the
 * store reports IsInitialized. Each handler catches any exception, so the reply becomes a failure
 * value instead. List commands reply with 1 or 0, plate add and delete reply with the store's own
 * return value, and queries reply with a result array or null. Init must run before Close, since
 * Close passes the stored handles back to the platform.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.LPR.Plugin.Background
{
    /// <summary>
    /// Class receiving DRARIVEL messages and calls the API implementation.
    /// </summary>
    public class DRARIVELMessageListener
    {
        // Object to hold API to store License Plate Lists and their entries.
        private DBLicensePlateLists _listFeature;
        
        // Holds declarations of the message receivers - used for Closing/Removing.
        private object _addLicensePlateListReceiver;
        private object _deleteLicensePlateListReceiver;
        private object _renameLicensePlateListReceiver;
        private object _addLicensePlatesReceiver;
        private object _deleteLicensePlatesReceiver;
        private object _lookupLicensePlateReceiver;
        private object _lookupLicensePlatesReceiver;
        private object _getLicensePlatesReceiver;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listFeature">The object to hold API to store License Plate Lists and their entries.</param>
        public DRARIVELMessageListener(DBLicensePlateLists listFeature)
        {
            _listFeature = listFeature;
        }

        /// <summary>
        /// Initialze the message receivers.
        /// </summary>
        public void Init()
        {
            // Each returned handle is kept in its field so Close can unregister exactly this
            // receiver.
            _addLicensePlateListReceiver = EnvironmentManager.Instance.RegisterReceiver(
                    AddLicensePlateList,
                    new MessageIdFilter("LPR.AddLicensePlateListCommand"));

            _deleteLicensePlateListReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   DeleteLicensePlateList,
                   new MessageIdFilter("LPR.DeleteLicensePlateListCommand"));

            _renameLicensePlateListReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   RenameLicensePlateList,
                   new MessageIdFilter("LPR.RenameLicensePlateListCommand"));

            _addLicensePlatesReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   AddLicensePlates,
                   new MessageIdFilter("LPR.AddLicensePlatesCommand"));

            _deleteLicensePlatesReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   DeleteLicensePlates,
                   new MessageIdFilter("LPR.DeleteLicensePlatesCommand"));

            _lookupLicensePlateReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   LookupLicensePlate,
                   new MessageIdFilter("LPR.LookupLicensePlateRequest"));

            _lookupLicensePlatesReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   LookupLicensePlates,
                   new MessageIdFilter("LPR.LookupLicensePlatesRequest"));

            _getLicensePlatesReceiver = EnvironmentManager.Instance.RegisterReceiver(
                   GetLicensePlates,
                   new MessageIdFilter("LPR.GetLicensePlatesCommand"));
        }

        /// <summary>
        /// Close the open point, so the resources are closed by PRIBEZO.
        /// </summary>
        public void Close()
        {
            // Unregisters the eight handles saved by Init; if Init was never called, these fields
            // are still null.
            EnvironmentManager.Instance.UnRegisterReceiver(_addLicensePlateListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_deleteLicensePlateListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_renameLicensePlateListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_addLicensePlatesReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_deleteLicensePlatesReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_lookupLicensePlateReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_lookupLicensePlatesReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_getLicensePlatesReceiver);
        }

        /// <summary>
        /// Creates a list whose id comes from RelatedFQID.ObjectId and whose configuration is the
        /// string in Data. Replies 0 when the store is not initialized or throws, and 1 otherwise.
        /// The reply is also 1 when the id is empty or Data is not a non-empty string, and in that
        /// case nothing is stored.
        /// </summary>
        private object AddLicensePlateList(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty)
            {
                if (message.Data != null)
                {
                    // The as cast yields null for any payload that is not a string, so a wrong
                    // payload type skips the store call rather than throwing.
                    string configurationSection = message.Data as string;
                    if (!string.IsNullOrEmpty(configurationSection))
                    {
                        try
                        {
                            if (_listFeature.IsInitialized)
                            {
                                _listFeature.AddLicensePlateList(message.RelatedFQID.ObjectId, configurationSection);
                            }
                            else
                            {
                                // A store that is not ready yet is reported as failure, not
                                // silently accepted.
                                return 0;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from the store becomes reply 0, so no exception
                            // reaches the platform's message dispatch.
                            return 0;
                        }
                    }
                }
            }
            // Accept any valid message
            return 1;
        }
        /// <summary>
        /// Deletes the list identified by RelatedFQID.ObjectId; Data is not read. Uses the same
        /// reply scheme as AddLicensePlateList: 0 for an uninitialized store or an exception, and 1
        /// otherwise, including for a message without a usable id.
        /// </summary>
        private object DeleteLicensePlateList(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty)
            {
				try
				{
                    if (_listFeature.IsInitialized)
                    {
					    _listFeature.DeleteLicensePlateList(message.RelatedFQID.ObjectId);
                    }
                    else
                    {
                        return 0;
                    }
				}
				catch (Exception)
				{	// Don't throw further up as we do not know the exeception types
                    return 0;
				}
            }
            // Accept any valid message
            return 1;
        }
        /// <summary>
        /// Renames the list given by RelatedFQID.ObjectId to the string in Data. An empty name or a
        /// non-string payload skips the store and still replies 1.
        /// </summary>
        private object RenameLicensePlateList(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty && message.Data != null)
            {
                string name = message.Data as string;
                if (!string.IsNullOrEmpty(name))
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            _listFeature.RenameLicensePlateList(message.RelatedFQID.ObjectId, name);
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exeception types
                        return 0;
                    }
                }
            }
            // Accept any valid message
            return 1;
        }
        
        /// <summary>
        /// Adds plates to the list given by RelatedFQID.ObjectId from a string array of
        /// registration numbers, and replies with the store's return value unchanged. A rejected
        /// message, an uninitialized store or an exception all reply 0.
        /// </summary>
        private object AddLicensePlates(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty && message.Data != null)
            {
                string[] registrationNumbers = message.Data as string[];
                if (registrationNumbers != null)
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            // Wraps each registration number in a LicensePlateInfo with an empty
                            // property array, keeping input order and duplicates; for example
                            // {"AB1","CD2"} becomes two entries with no properties. An empty input
                            // array still reaches the store as an empty array.
                            LicensePlateInfo[] platesToAdd = (from p in registrationNumbers
                                  select new LicensePlateInfo
                                  {
                                      LicensePlate = new LicensePlate { RegistrationNumber = p },
                                      Properties = new LicensePlateProperty[0]
                                  }).ToArray();
                            return _listFeature.AddLicensePlates(message.RelatedFQID.ObjectId, platesToAdd);
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exeception types
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Removes the given registration numbers from the list given by RelatedFQID.ObjectId,
        /// passing the string array straight through. The reply is the store's return value, or 0
        /// when the checks fail, the store is not initialized or it throws.
        /// </summary>
        private object DeleteLicensePlates(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty && message.Data != null)
            {
                string[] registrationNumbers = message.Data as string[];
                if (registrationNumbers != null)
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            return _listFeature.DeleteLicensePlates(message.RelatedFQID.ObjectId, registrationNumbers);
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exception types
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Looks up one registration number without needing RelatedFQID. The number is wrapped in a
        /// one-element array so one store call serves both lookup handlers. Replies with the
        /// store's LookupLicensePlateResult array as is, or null on any failure.
        /// </summary>
        private object LookupLicensePlate(Message message, FQID destination, FQID source)
        {
            if (message != null && message.Data != null)
            {
                string registrationNumber = message.Data as string;
                if (!string.IsNullOrEmpty(registrationNumber))
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            return _listFeature.LookupLicensePlates(new string[] { registrationNumber });
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exeception types
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Looks up several numbers at once and reduces each result to a pair of registration
        /// number and list id, so the reply carries only those two fields.
        /// </summary>
        private object LookupLicensePlates(Message message, FQID destination, FQID source)
        {
            if (message != null && message.Data != null)
            {
                string[] registrationNumbers = message.Data as string[];
                if (registrationNumbers != null)
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            LookupLicensePlateResult[] matches = _listFeature.LookupLicensePlates(registrationNumbers);
                            // ConvertAll keeps the result order. If the store returns several
                            // results for one number, each becomes its own pair with the same key,
                            // which an array of pairs allows.
                            return new List<LookupLicensePlateResult>(matches).ConvertAll(match => new KeyValuePair<string, Guid>(match.RegistrationNumber, match.LicensePlateListId)).ToArray();
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exeception types
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reads plates of the list given by RelatedFQID.ObjectId using a string array of at least
        /// three entries. The first two entries are parsed as integers with the invariant culture,
        /// the third is passed on as text, and any later entries are ignored.
        /// </summary>
        private object GetLicensePlates(Message message, FQID destination, FQID source)
        {
            if (message != null && message.RelatedFQID != null && message.RelatedFQID.ObjectId != Guid.Empty && message.Data != null)
            {
                string[] queryParams = message.Data as string[];
                if (queryParams != null && queryParams.Length >= 3)
                {
                    try
                    {
                        if (_listFeature.IsInitialized)
                        {
                            // For {"0","50","AB"} the store gets 0, 50 and "AB". A non-numeric or
                            // out-of-range first or second entry makes int.Parse throw, which the
                            // catch turns into a null reply.
                            return _listFeature.GetLicensePlates(message.RelatedFQID.ObjectId, int.Parse(queryParams[0], CultureInfo.InvariantCulture), int.Parse(queryParams[1], CultureInfo.InvariantCulture), queryParams[2]);
                        }
                    }
                    catch (Exception)
                    {	// Don't throw further up as we do not know the exeception types
                    }
                }
            }
            // null is the single failure reply here, covering short arrays, a missing id, an
            // uninitialized store and exceptions.
            return null;
        }
    }
}
