/*
 * Models LPR match lists and the folder that holds them as configuration items, with properties
 * read from and written to the item's wrapper and server methods invoked by name. Most server
 * methods come in two forms. One takes the arguments, runs the named method once to get a
 * parameter wrapper, sets the arguments on it and runs the method again, returning a ServerTask.
 * The other returns a typed task whose properties the caller fills before calling Execute.
 * Registration-number entries travel as separator strings of comma-joined, escaped fields, and the
 * result classes parse the returned task only when it succeeded.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// [Experimental] Represents a LPR Match List
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LprMatchList : IConfigurationItem
    {
        /// <summary>
        /// These constructors only forward to the base item, from a ConfigurationItem, a path on a
        /// given server, or an FQID.
        /// </summary>
        public LprMatchList(ServerId serverId, ConfigurationItem lprMatchList) : base(serverId, lprMatchList) { }
        public LprMatchList(ServerId serverId, string path) : base(serverId, path) { }
        public LprMatchList(FQID fqid) : base(fqid) { }

        // Properties
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Read-only. The value comes straight from the wrapper's property bag on each read.
            get { return Wrapper.GetPropertyValue("Id"); }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TriggerEventList
        {
            get { return Wrapper.GetPropertyValue("TriggerEventList"); }
            set
            {
                // Every setter in this file ends with this pair of steps: it writes the value to
                // the wrapper, then sets IsDirty.
                Wrapper.SetPropertyValue("TriggerEventList", value);
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        public Collection<string> CustomFields
        {
            // Each read parses the stored separator string into a new collection, so adding to or
            // removing from the returned collection changes nothing on the item. Only assigning
            // the property stores a change, and it rewrites the whole string.
            get { return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("CustomFields")); }
            set
            {
                // The cast selects the ToSeparatorString overload that takes ICollection<string>,
                // which joins every entry back into the single stored string.
                Wrapper.SetPropertyValue("CustomFields", ConfigurationApiUtil.ToSeparatorString((ICollection<string>)value));
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        public Collection<string> RegistrationNumbers
        {
            // There is no setter. Registration numbers are changed through the AddOrEdit and
            // Delete server methods, not by assigning this property.
            get { return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("RegistrationNumbers")); }
        }

        // Methods
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MethodIdGetCustomFieldsForRegistrationNumber(string registrationNumber)
        {
            // Only ArgumentException is caught. Any other exception from the wrapper reaches the
            // caller instead of producing a null return.
            try
            {
                // The first ExecuteMethod call does not run the operation. It returns a parameter
                // wrapper for the named method, on which the argument is set before the second
                // call at 66 runs it.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdGetCustomFieldsForRegistrationNumber");
                paramWrapper.SetProperty("RegistrationNumber", registrationNumber);
                // The wrapper returned by the second call becomes the ServerTask, which callers
                // inspect for the outcome.
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdGetCustomFieldsForRegistrationNumber"));
            }
            catch (ArgumentException e)
            {
                // The failure is logged as a non-error entry under the given source, and control
                // falls through to the null return.
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdGetCustomFieldsForRegistrationNumber':" + e.Message);
            }
            // Null signals that the call could not be set up. The WithResult methods below pass
            // this value straight into their result constructors.
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MethodIdGetCustomFieldsForRegistrationNumberServerTask MethodIdGetCustomFieldsForRegistrationNumber()
        {
            // The parameterless form returns the parameter task without running it. The caller
            // must set RegistrationNumber on it and then call Execute or ExecuteWithResult.
            try
            {
                return new MethodIdGetCustomFieldsForRegistrationNumberServerTask(Wrapper.ExecuteMethod("MethodIdGetCustomFieldsForRegistrationNumber"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdGetCustomFieldsForRegistrationNumber':" + e.Message);
            }
            return null;
        }

        public ServerTask MethodIdGetRegistrationNumbersInfo()
        {
            try
            {
                // This method takes no parameters, so a single ExecuteMethod call both prepares
                // and runs it.
                return new ServerTask(Wrapper.ExecuteMethod("MethodIdGetRegistrationNumbersInfo"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MethodIdGetRegistrationNumbersInfo", "Unable to call method 'MethodIdGetRegistrationNumbersInfo':" + e.Message);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MethodIdAddOrEditRegistrationNumbersInfo(string registrationNumbers)
        {
            try
            {
                // The argument is an already-joined string. The overload at 202 builds it from
                // nested lists, so most callers should go through that overload.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdAddOrEditRegistrationNumbersInfo");
                paramWrapper.SetProperty("RegistrationNumbers", registrationNumbers);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdAddOrEditRegistrationNumbersInfo"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdAddOrEditRegistrationNumbersInfo':" + e.Message);
            }
            return null;
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MethodIdAddOrEditRegistrationNumbersInfoServerTask MethodIdAddOrEditRegistrationNumbersInfo()
        {
            try
            {
                // The returned task exposes RegistrationNumbers and
                // RegistrationNumbersWithCustomFields for the caller to fill before Execute.
                return new MethodIdAddOrEditRegistrationNumbersInfoServerTask(Wrapper.ExecuteMethod("MethodIdAddOrEditRegistrationNumbersInfo"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdAddOrEditRegistrationNumbersInfo':" + e.Message);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MethodIdDeleteRegistrationNumbers(string registrationNumbers)
        {
            try
            {
                // The two-step pattern again: get the parameter wrapper, set the joined
                // registration numbers, then execute.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdDeleteRegistrationNumbers");
                paramWrapper.SetProperty("RegistrationNumbers", registrationNumbers);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdDeleteRegistrationNumbers"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdDeleteRegistrationNumbers':" + e.Message);
            }
            return null;
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MethodIdDeleteRegistrationNumbersServerTask MethodIdDeleteRegistrationNumbers()
        {
            try
            {
                // The caller fills RegistrationNumbers or RegistrationNumbersList on the returned
                // task before running it.
                return new MethodIdDeleteRegistrationNumbersServerTask(Wrapper.ExecuteMethod("MethodIdDeleteRegistrationNumbers"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdDeleteRegistrationNumbers':" + e.Message);
            }
            return null;
        }

        public ServerTask MethodIdDeleteAllRegistrationNumbers()
        {
            try
            {
                // There are no parameters, so one call runs the method directly.
                return new ServerTask(Wrapper.ExecuteMethod("MethodIdDeleteAllRegistrationNumbers"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MethodIdDeleteAllRegistrationNumbers", "Unable to call method 'MethodIdDeleteAllRegistrationNumbers':" + e.Message);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Wraps around the original property")]
        public ICollection<string> CustomFieldsList
        {
            // Builds on CustomFields. Each stored entry is unescaped on read, and on write each
            // value is escaped before CustomFields joins them. Callers therefore work with plain
            // strings while the stored form stays escaped.
            get { return CustomFields.Select(ConfigurationApiUtil.Unescape).ToList(); }
            set { CustomFields = new Collection<string>(value.Select(ConfigurationApiUtil.Escape).ToList()); }
        }

        public ICollection<string> RegistrationNumbersList
        {
            // This is a read-only, unescaped view of RegistrationNumbers. Like the other getters,
            // it returns a new list on every read.
            get { return RegistrationNumbers.Select(ConfigurationApiUtil.Unescape).ToList(); }
        }

        public MethodIdGetRegistrationNumbersInfoResult MethodIdGetRegistrationNumbersInfoWithResult()
        {
            // If the call returned null after a logged ArgumentException, that null is what the
            // result constructor receives.
            var result = MethodIdGetRegistrationNumbersInfo();
            return new MethodIdGetRegistrationNumbersInfoResult(result);
        }

        /// <summary>
        /// Same pattern as above. The server task is run first, then its returned properties are
        /// parsed by the result class's constructor.
        /// </summary>
        public MethodIdGetCustomFieldsForRegistrationNumberResult MethodIdGetCustomFieldsForRegistrationNumberWithResult(string registrationNumber)
        {
            var result = MethodIdGetCustomFieldsForRegistrationNumber(registrationNumber);
            return new MethodIdGetCustomFieldsForRegistrationNumberResult(result);
        }

        public ServerTask MethodIdAddOrEditRegistrationNumbersInfo(ICollection<ICollection<string>> registrationNumbers)
        {
            // Each inner list is one registration number followed by its custom fields. For
            // example, [["ABC123","red"],["XYZ9"]] becomes the entries "ABC123,red" and "XYZ9"
            // when Escape leaves those fields unchanged. These entries are then joined into one
            // string with the ICollection overload's separator.
            string registrationNumbersString = ConfigurationApiUtil.ToSeparatorString((ICollection<string>)ListOfListsToCollection(registrationNumbers));

            return MethodIdAddOrEditRegistrationNumbersInfo(registrationNumbersString);
        }

        public ServerTask MethodIdDeleteRegistrationNumbers(ICollection<string> registrationNumbers)
        {
            // Registration numbers are joined as given, without the per-field escaping used by the
            // add-or-edit path, and sent through the string overload.
            var registrationNumbersString = ConfigurationApiUtil.ToSeparatorString(registrationNumbers);

            return MethodIdDeleteRegistrationNumbers(registrationNumbersString);
        }

        internal static ICollection<ICollection<string>> CollectionToListOfLists(Collection<string> collection)
        {
            // This inverts ListOfListsToCollection by splitting each entry on ',' and unescaping
            // each field. For example, "ABC123,red" becomes ["ABC123","red"]. Cast turns each
            // inner List<string> into ICollection<string> so the outer list matches the return
            // type.
            return collection.Select(s => ConfigurationApiUtil.SeparatorStringToList(s, ',').Select(ConfigurationApiUtil.Unescape).ToList())
                .Cast<ICollection<string>>().ToList();
        }

        internal static Collection<string> ListOfListsToCollection(ICollection<ICollection<string>> list)
        {
            // Each field is escaped before its list is joined with ',', and the joined entries
            // form the outer collection. CollectionToListOfLists reverses these steps in the
            // opposite order.
            return new Collection<string>(list.Select(s => ConfigurationApiUtil.ToSeparatorString(s.Select(ConfigurationApiUtil.Escape), ','))
                .ToList());
        }

        /// <summary>
        /// Marked obsolete in favour of the folder's method of the same name, which follows the
        /// same two-step call with a Name parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("This method is no longer supported. Use the corresponding method on LprMatchListFolder instead.")]
        public ServerTask MethodIdAddLprMatchList(string name)
        {
            try
            {
                // The Name argument goes on the parameter wrapper, and the second ExecuteMethod
                // call runs the add.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdAddLprMatchList");
                paramWrapper.SetProperty("Name", name);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdAddLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdAddLprMatchList':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Obsolete as well. This returns the unrun add task for the caller to fill.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("This method is no longer supported. Use the corresponding method on LprMatchListFolder instead.")]
        public MethodIdAddLprMatchListServerTask MethodIdAddLprMatchList()
        {
            try
            {
                return new MethodIdAddLprMatchListServerTask(Wrapper.ExecuteMethod("MethodIdAddLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdAddLprMatchList':" + e.Message);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("This method is no longer supported. Use the corresponding method on LprMatchListFolder instead.")]
        public ServerTask MethodIdRemoveLprMatchList(string id)
        {
            try
            {
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdRemoveLprMatchList");
                paramWrapper.SetProperty("Id", id);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdRemoveLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdRemoveLprMatchList':" + e.Message);
            }
            return null;
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        [Obsolete("This method is no longer supported. Use the corresponding method on LprMatchListFolder instead.")]
        public MethodIdRemoveLprMatchListServerTask MethodIdRemoveLprMatchList()
        {
            try
            {
                return new MethodIdRemoveLprMatchListServerTask(Wrapper.ExecuteMethod("MethodIdRemoveLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchList", "Unable to call method 'MethodIdRemoveLprMatchList':" + e.Message);
            }
            return null;
        }
    }

    #region LprMatchListFolder

    /// <summary>
    /// [Experimental] Represents a LPR Match List Folder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LprMatchListFolder : IConfigurationItem
    {
        /// <summary>
        /// These constructors forward to the base item, as in LprMatchList.
        /// </summary>
        public LprMatchListFolder(ServerId serverId, ConfigurationItem lprMatchListFolder) : base(serverId, lprMatchListFolder) { }
        public LprMatchListFolder(ServerId serverId, string path) : base(serverId, path) { }
        public LprMatchListFolder(FQID fqid) : base(fqid) { }
        /// <summary>
        /// The parameterless constructor always addresses the fixed path "/LprMatchListFolder" on
        /// the master site's server.
        /// </summary>
        public LprMatchListFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/LprMatchListFolder") { }

        // Properties
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LprMatchList> LprMatchLists
        {
            get
            {
                // Each read fetches the wrapper's children afresh and builds a new list.
                ConfigurationItem[] children = Wrapper.Children();
                List<LprMatchList> retval = new List<LprMatchList>();
                foreach (ConfigurationItem item in children)
                {
                    // Children of any other item type are skipped. An item with no match-list
                    // children yields an empty list, not null.
                    if (item.ItemType == "LprMatchList")
                    {
                        retval.Add(new LprMatchList(ServerId, item));
                    }
                }
                // Adding to or removing from this returned list does not create or delete match
                // lists. Use MethodIdAddLprMatchList and MethodIdRemoveLprMatchList for that.
                return retval;
            }
        }

        /// <summary>
        /// Creates a match list under this folder, using the same two-step call as LprMatchList's
        /// methods with the name as its parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MethodIdAddLprMatchList(string name)
        {
            try
            {
                // The parameter wrapper for the add method receives the new list's Name before the
                // second call runs it.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdAddLprMatchList");
                paramWrapper.SetProperty("Name", name);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdAddLprMatchList"));
            }
            catch (ArgumentException e)
            {
                // Logged under the folder's own source name, and the method then returns null.
                EnvironmentManager.Instance.Log(false, "LprMatchListFolder", "Unable to call method 'MethodIdAddLprMatchList':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns the unrun add task, so the caller can set its parameters and execute it later.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MethodIdAddLprMatchListServerTask MethodIdAddLprMatchList()
        {
            try
            {
                return new MethodIdAddLprMatchListServerTask(Wrapper.ExecuteMethod("MethodIdAddLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchListFolder", "Unable to call method 'MethodIdAddLprMatchList':" + e.Message);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MethodIdRemoveLprMatchList(string id)
        {
            try
            {
                // The Id parameter identifies which match list the second ExecuteMethod call
                // removes.
                ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("MethodIdRemoveLprMatchList");
                paramWrapper.SetProperty("Id", id);
                return new ServerTask(paramWrapper.ExecuteMethod("MethodIdRemoveLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchListFolder", "Unable to call method 'MethodIdRemoveLprMatchList':" + e.Message);
            }
            return null;
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MethodIdRemoveLprMatchListServerTask MethodIdRemoveLprMatchList()
        {
            try
            {
                // Returns the unrun remove task for the caller to fill before execution.
                return new MethodIdRemoveLprMatchListServerTask(Wrapper.ExecuteMethod("MethodIdRemoveLprMatchList"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "LprMatchListFolder", "Unable to call method 'MethodIdRemoveLprMatchList':" + e.Message);
            }
            return null;
        }
    }

    #endregion // LprMatchListFolder

    /// <summary>
    /// This class holds the data returned by the MethodIdGetRegistrationNumbersInfo method
    /// </summary>
    public sealed class MethodIdGetRegistrationNumbersInfoResult : ServerTaskResult
    {
        /// <summary>
        /// This stays null when the task failed or carried no RegistrationNumbers property.
        /// Otherwise each inner collection holds a registration number followed by its unescaped
        /// custom fields.
        /// </summary>
        public ICollection<ICollection<string>> RegistrationNumbersWithCustomFields { get; private set; }

        internal MethodIdGetRegistrationNumbersInfoResult(ServerTask serverTask)
            : base(serverTask)
        {
            // Success comes from the base result. On failure the constructor stops here and leaves
            // the data property unset.
            if (!Success)
                return;

            // A missing property is treated like failure: the data property stays null rather than
            // becoming an empty list.
            var registrationNumbers = ServerTask.GetProperty("RegistrationNumbers");

            if (registrationNumbers == null)
                return;

            // The stored string is split into entries first; each entry is then split on ',' by
            // CollectionToListOfLists.
            var collection = ConfigurationApiUtil.SeparatorStringToCollection(registrationNumbers);
            RegistrationNumbersWithCustomFields = LprMatchList.CollectionToListOfLists(collection);
        }
    }

    /// <summary>
    /// This class holds the data returned by the MethodIdGetCustomFieldsForRegistrationNumber method
    /// </summary>
    public sealed class MethodIdGetCustomFieldsForRegistrationNumberResult : ServerTaskResult
    {
        /// <summary>
        /// This is null if the task failed or returned no CustomFields property. Otherwise it holds
        /// each field unescaped.
        /// </summary>
        public ICollection<string> CustomFields { get; private set; }

        internal MethodIdGetCustomFieldsForRegistrationNumberResult(ServerTask serverTask)
            : base(serverTask)
        {
            // Same guard as in the registration-numbers result: only a successful task is parsed.
            if (!Success)
                return;

            var customFields = ServerTask.GetProperty("CustomFields");

            if (customFields == null)
                return;

            var collection = ConfigurationApiUtil.SeparatorStringToCollection(customFields);
            // Fields are only unescaped, not split on commas, because each entry here is a single
            // custom field.
            CustomFields = collection.Select(ConfigurationApiUtil.Unescape).ToList();
        }
    }

    #region MethodIdGetCustomFieldsForRegistrationNumberServerTask

    /// <summary>
    /// [Experimental] Represents a 'MethodIdGetCustomFieldsForRegistrationNumber'-ServerTask
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MethodIdGetCustomFieldsForRegistrationNumberServerTask : ServerTask
    {
        /// <summary>
        /// Runs the task through Execute and wraps the returned task in a result object that parses
        /// CustomFields.
        /// </summary>
        public MethodIdGetCustomFieldsForRegistrationNumberResult ExecuteWithResult()
        {
            // RegistrationNumber must be set before this point, because Execute sends whatever the
            // wrapper holds.
            ServerTask result = Execute();
            return new MethodIdGetCustomFieldsForRegistrationNumberResult(result);
        }

        #region Constructor
        /// <summary>
        /// Internal, so instances come only from LprMatchList's parameterless method of the same
        /// name, with the parameter wrapper already prepared.
        /// </summary>
        internal MethodIdGetCustomFieldsForRegistrationNumberServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }
        #endregion

        /// <summary>
        /// This is the second step of the two-step call. The method name must match the one used
        /// when the parameter wrapper was obtained.
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("MethodIdGetCustomFieldsForRegistrationNumber"));
        }

        #region Properties
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RegistrationNumber
        {
            get { return Wrapper.GetPropertyValue("RegistrationNumber"); }
            set
            {
                // The value is stored on the parameter wrapper and the wrapper is marked dirty, as
                // in every setter here.
                Wrapper.SetPropertyValue("RegistrationNumber", value);
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }

    #endregion // MethodIdGetCustomFieldsForRegistrationNumberServerTask

    #region MethodIdAddOrEditRegistrationNumbersInfoServerTask

    /// <summary>
    /// [Experimental] Represents a 'MethodIdAddOrEditRegistrationNumbersInfo'-ServerTask
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MethodIdAddOrEditRegistrationNumbersInfoServerTask : ServerTask
    {
        #region Properties

        /// <summary>
        /// This is a nested-list view over RegistrationNumbers. Reads split entries on ',' and
        /// unescape; writes escape and join, using the same helpers as LprMatchList.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Wraps around the original property")]
        public ICollection<ICollection<string>> RegistrationNumbersWithCustomFields
        {
            // Each read parses afresh, so editing the returned lists does not update the task.
            // Assign the property instead.
            get { return LprMatchList.CollectionToListOfLists(RegistrationNumbers); }
            // The assignment goes through the RegistrationNumbers setter, which joins the entries
            // and marks the wrapper dirty.
            set { RegistrationNumbers = LprMatchList.ListOfListsToCollection(value); }
        }

        #region Constructor
        /// <summary>
        /// Internal, so instances come only from LprMatchList's parameterless add-or-edit method.
        /// </summary>
        internal MethodIdAddOrEditRegistrationNumbersInfoServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }
        #endregion

        public ServerTask Execute()
        {
            // Runs the add-or-edit method with whatever registration numbers are stored on the
            // wrapper at that moment.
            return new ServerTask(Wrapper.ExecuteMethod("MethodIdAddOrEditRegistrationNumbersInfo"));
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        public Collection<string> RegistrationNumbers
        {
            // The raw form: one string per registration number, with its fields still comma-joined
            // and escaped.
            get { return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("RegistrationNumbers")); }
            set
            {
                // The cast selects the ICollection<string> overload that joins the entries into
                // the stored separator string.
                Wrapper.SetPropertyValue("RegistrationNumbers", ConfigurationApiUtil.ToSeparatorString((ICollection<string>)value));
                Wrapper.IsDirty = true;
            }
        }

        #endregion
    }

    #endregion // MethodIdAddOrEditRegistrationNumbersInfoServerTask

    #region MethodIdDeleteRegistrationNumbersServerTask

    /// <summary>
    /// [Experimental] Represents a 'MethodIdDeleteRegistrationNumbers'-ServerTask
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MethodIdDeleteRegistrationNumbersServerTask : ServerTask
    {
        /// <summary>
        /// This is a plain-string view over RegistrationNumbers. Reads unescape each number, and
        /// writes escape each number before storing.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Wraps around the original property")]
        public ICollection<string> RegistrationNumbersList
        {
            get { return RegistrationNumbers.Select(ConfigurationApiUtil.Unescape).ToList(); }
            // Assigning replaces every stored number, not just the ones given, because the
            // RegistrationNumbers setter rewrites the whole string.
            set { RegistrationNumbers = new Collection<string>(value.Select(ConfigurationApiUtil.Escape).ToList()); }
        }

        #region Constructor
        /// <summary>
        /// Internal, so instances come only from LprMatchList's parameterless delete method.
        /// </summary>
        internal MethodIdDeleteRegistrationNumbersServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }
        #endregion

        public ServerTask Execute()
        {
            // Deletes the registration numbers currently stored on this task's wrapper.
            return new ServerTask(Wrapper.ExecuteMethod("MethodIdDeleteRegistrationNumbers"));
        }

        #region Properties
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly")]
        public Collection<string> RegistrationNumbers
        {
            // A new collection is parsed on each read, so changes to it are not stored until the
            // property is assigned.
            get { return ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("RegistrationNumbers")); }
            set
            {
                // The collection is joined into one string on the parameter wrapper, and the
                // wrapper is then marked dirty.
                Wrapper.SetPropertyValue("RegistrationNumbers", ConfigurationApiUtil.ToSeparatorString((ICollection<string>)value));
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }

    #endregion // MethodIdDeleteRegistrationNumbersServerTask
}
