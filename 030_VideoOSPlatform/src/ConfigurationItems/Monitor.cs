/*
 * Exposes one monitor's configuration as typed properties and as actions run on the server. Every
 * value lives as text in the shared Wrapper. Getters parse that text and fall back to
 * DateTime.MinValue or 0 when it is missing or unreadable. Setters write text back and set
 * Wrapper.IsDirty. Each action makes two ExecuteMethod calls: the call on the monitor returns an
 * argument item, properties are set on that item, and the same method name run on the item
 * performs the action, whose result is wrapped in a ServerTask. A parameterless overload of each
 * action stops after the first call and hands the empty argument item to an action-specific task
 * type. An ArgumentException in either step is logged and the action returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Provides access to the properties and configuration of Monitor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Monitor : IConfigurationItem
    {
        /// <summary>
        /// Constructor that builds an instance of this class the the specified server id and a ConfigurationItem
        /// </summary>
        /// <param name="serverId">The ServerId identifyingthe Management Server.</param>
        /// <param name="monitor">The ConfigurationItem for the specified ItemType.</param>
        public Monitor(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem monitor) : base(serverId, monitor)
        {
        }

        /// <summary>
        /// Constructor that builds an instance of this class based on the string path.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">The Path created in the Management Server that represents a Monitor</param>
        public Monitor(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Constructor that builds an instance of this class based on the FQID
        /// </summary>
        /// <param name="fqid">The FQID for this item.</param>
        public Monitor(FQID fqid) : base(fqid) { }

        /// <summary>
        /// Gets the MonitorPresetFolder of this monitor.
        /// </summary>
        public MonitorPresetFolder MonitorPresetFolder
        {
            get
            {
                // Wrapper.Children() is called on every read, so nothing is cached. Only the first
                // child whose ItemType is "MonitorPresetFolder" is wrapped, and any later matches
                // are ignored.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "MonitorPresetFolder")
                    {
                        return new MonitorPresetFolder(ServerId, item);
                    }
                }
                // Null is returned when the monitor has no preset folder child, so callers must
                // check the result before using it.
                return null;
            }
        }

        /// <summary>
        /// Gets the Id.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");
#pragma warning restore CA1707

        /// <summary>
        /// Gets the last modified time.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // DateTime.TryParse without a format provider uses the current culture, so the
                // same stored text can parse differently, or fail, under other regional settings.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime result))
                {
                    return result;
                }

                // DateTime.MinValue stands for "no usable timestamp" and covers both a missing
                // property and text that cannot be parsed.
                return DateTime.MinValue;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets the created date and time.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                // This uses the same current-culture parse as LastModified. When either value
                // falls back to MinValue, a comparison between CreatedDate and LastModified tells
                // nothing.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out DateTime result))
                {
                    return result;
                }
                return DateTime.MinValue;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the aspect ratio to use for this monitor.
        /// 
        /// Check AspectRatioValues for a list of possible values
        /// </summary>
        public Dictionary<string, string> AspectRatioValues
        {
            get
            {
                // This returns the wrapper's enum table for "AspectRatio". The AspectRatio setter
                // below does not check its input against this table, so callers must pick a valid
                // entry themselves.
                return Wrapper.GetEnumValues("AspectRatio");
            }
        }

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AspectRatio
        {
            get
            {
                return Wrapper.GetPropertyValue("AspectRatio");
            }
            set
            {
                // The value is stored exactly as given, with no validation. IsDirty is set after
                // every write, even when the new value equals the old one.
                Wrapper.SetPropertyValue("AspectRatio", value);
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the type of empty view items for this monitor.
        /// 
        /// Check EmptyViewItemsValues for a table of possible values.
        /// </summary>
        public Dictionary<string, string> EmptyViewItemsValues
        {
            get
            {
                // This is the enum table for "EmptyViewItems", which the EmptyViewItems setter
                // likewise does not enforce.
                return Wrapper.GetEnumValues("EmptyViewItems");
            }
        }

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EmptyViewItems
        {
            get
            {
                return Wrapper.GetPropertyValue("EmptyViewItems");
            }
            set
            {
                // As with AspectRatio, the text goes to the wrapper unchecked and the item is
                // flagged dirty on every assignment.
                Wrapper.SetPropertyValue("EmptyViewItems", value);
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the method to use when inserting new view items in the monitor.
        /// 
        /// Check InsertionMethodValues for a table of possible values.
        /// </summary>
        public Dictionary<string, string> InsertionMethodValues
        {
            get
            {
                // This is the enum table for "InsertionMethod". Only the caller ties the
                // InsertionMethod setter to these entries.
                return Wrapper.GetEnumValues("InsertionMethod");
            }
        }

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string InsertionMethod
        {
            get
            {
                return Wrapper.GetPropertyValue("InsertionMethod");
            }
            set
            {
                // The value is written unchecked and the item is flagged dirty, using the same
                // pattern as the other string settings.
                Wrapper.SetPropertyValue("InsertionMethod", value);
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the offset (in client screen coordinates) from the top left corner.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
#pragma warning disable CA1720 // Identifier contains type name
        public double LocationX
        {
            get
            {
                // The stored text may be null or empty. Both make TryParse fail, and the getter
                // then returns 0.
                string locationX = Wrapper.GetPropertyValue("LocationX");
                double result = 0;
                // The parse uses the invariant culture with NumberStyles.Any, so "1,024.5" reads
                // as 1024.5 and "1.5E2" reads as 150. Text written under a culture that uses a
                // comma as the decimal separator, such as "12,5", reads as 125 instead.
                if (double.TryParse(locationX, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                // A result of 0 cannot be told apart from a stored "0", so 0 means both "at the
                // origin" and "unknown".
                return 0;
            }
            set
            {
                // The value is written with the invariant culture, so 12.5 is stored as "12.5",
                // and the getter's invariant parse reads back the same number on any machine.
                Wrapper.SetPropertyValue("LocationX", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the offset (in client screen coordinates) from the top left corner.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
#pragma warning disable CA1720 // Identifier contains type name
        public double LocationY
        {
            get
            {
                string locationY = Wrapper.GetPropertyValue("LocationY");
                double result = 0;
                // This uses the same invariant, NumberStyles.Any parse as LocationX, with 0 as the
                // fallback for missing or unreadable text.
                if (double.TryParse(locationY, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                return 0;
            }
            set
            {
                // Invariant formatting keeps the round trip with the getter independent of the
                // current culture.
                Wrapper.SetPropertyValue("LocationY", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the size (in client screen coordinates).
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double MonitorSize
        {
            get
            {
                string monitorSize = Wrapper.GetPropertyValue("MonitorSize");
                double result = 0;
                // This parses like LocationX and LocationY. A missing, empty or invalid
                // MonitorSize also comes back as 0, which callers cannot tell apart from a real
                // zero size.
                if (double.TryParse(monitorSize, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }

                return 0;
            }
            set
            {
                // Invariant formatting keeps the stored text readable by the invariant parse in
                // the getter.
                Wrapper.SetPropertyValue("MonitorSize", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets or sets the view item layout when there are no viewitems in the monitor.
        /// 
        /// Check NoLayoutValues for a table of the possible values.
        /// </summary>
        public Dictionary<string, string> NoLayoutValues
        {
            get
            {
                // This is the enum table for "NoLayout". The NoLayout setter does not validate
                // against it.
                return Wrapper.GetEnumValues("NoLayout");
            }
        }

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string NoLayout
        {
            get
            {
                return Wrapper.GetPropertyValue("NoLayout");
            }
            set
            {
                // The text is written as given and the item is flagged dirty on every assignment.
                Wrapper.SetPropertyValue("NoLayout", value);
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1707

        /// <summary>
        /// Gets the state of the monitor (includes e.g. layout, aspect ratio and information about the view items).
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string MonitorState
        {
            get
            {
                // This is read-only text. It uses the same property name, "MonitorState", that
                // ApplyMonitorState sets on its argument item.
                return Wrapper.GetPropertyValue("MonitorState");
            }
        }
#pragma warning restore CA1707 

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyCameras(string cameraPaths, string cameraGroupPaths, int beginPosition)
        {
            try
            {
                // The first ExecuteMethod call only returns an argument item for "ApplyCameras".
                // Nothing is applied yet.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyCameras", null);
                // Both path strings are passed through unchanged. This method neither splits nor
                // checks them.
                returnItem.SetProperty("CameraPaths", cameraPaths);
                returnItem.SetProperty("CameraGroupPaths", cameraGroupPaths);
                // The invariant culture keeps the digits and the minus sign of BeginPosition free
                // of culture-specific forms, so -3 is always sent as "-3".
                returnItem.SetProperty("BeginPosition", beginPosition.ToString(CultureInfo.InvariantCulture));

                // Running the same method name on the filled argument item performs the action.
                // The item that call returns is what the ServerTask wraps.
                return new ServerTask(returnItem.ExecuteMethod("ApplyCameras", null));
            }
            catch (ArgumentException ex)
            {
                // Only an ArgumentException raised by either ExecuteMethod call or by SetProperty
                // is caught here. Any other exception type reaches the caller.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyCameras':" + ex.Message);
            }
            // Null is reached only after a logged ArgumentException, so callers must check for
            // null before using the task.
            return null;
        }
#pragma warning restore CA1707 

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyCamerasServerTask ApplyCameras()
        {
            try
            {
                // This overload stops after the first step. The argument item has no properties
                // set and the action has not been run.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyCameras", null);

                // ApplyCamerasServerTask receives the untouched argument item, so filling it in
                // and running it is left to that type and its caller.
                return new ApplyCamerasServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                // Failure handling matches the filled-in overload: the exception is logged and
                // null is returned.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyCameras':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyCamerasAndLayout(string cameraPaths, string cameraGroupPaths, int beginPosition, string layoutPath)
        {
            try
            {
                // This follows the same two-step sequence as ApplyCameras, with LayoutPath added
                // as a fourth argument.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyCamerasAndLayout", null);
                returnItem.SetProperty("CameraPaths", cameraPaths);
                returnItem.SetProperty("CameraGroupPaths", cameraGroupPaths);
                // BeginPosition is formatted with the invariant culture, as in ApplyCameras.
                returnItem.SetProperty("BeginPosition", beginPosition.ToString(CultureInfo.InvariantCulture));
                returnItem.SetProperty("LayoutPath", layoutPath);

                // The action runs only here, after all four properties are on the argument item.
                return new ServerTask(returnItem.ExecuteMethod("ApplyCamerasAndLayout", null));
            }
            catch (ArgumentException ex)
            {
                // A logged ArgumentException leads to the null return below.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyCamerasAndLayout':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyCamerasAndLayoutServerTask ApplyCamerasAndLayout()
        {
            try
            {
                // Only the argument item is fetched. It is returned unfilled and not run, inside
                // ApplyCamerasAndLayoutServerTask.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyCamerasAndLayout", null);

                return new ApplyCamerasAndLayoutServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyCamerasAndLayout':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveCameras(string cameraPaths, string cameraGroupPaths)
        {
            try
            {
                // RemoveCameras takes just the two path lists and has no BeginPosition.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("RemoveCameras", null);
                returnItem.SetProperty("CameraPaths", cameraPaths);
                returnItem.SetProperty("CameraGroupPaths", cameraGroupPaths);

                // The second call, on the filled item, performs the removal.
                return new ServerTask(returnItem.ExecuteMethod("RemoveCameras", null));
            }
            catch (ArgumentException ex)
            {
                // As in the other actions, only an ArgumentException is caught. It is logged and
                // turns into null.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'RemoveCameras':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveCamerasServerTask RemoveCameras()
        {
            try
            {
                // The unfilled argument item goes to RemoveCamerasServerTask without the removal
                // being run.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("RemoveCameras", null);

                return new RemoveCamerasServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'RemoveCameras':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyViewItemsXml(string viewItemsXml, int beginPosition)
        {
            try
            {
                // The XML text is passed unparsed. Whether it is well formed is checked only where
                // the method is run.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyViewItemsXml", null);
                returnItem.SetProperty("ViewItemsXml", viewItemsXml);
                // BeginPosition uses invariant formatting, as in the camera actions.
                returnItem.SetProperty("BeginPosition", beginPosition.ToString(CultureInfo.InvariantCulture));

                // The view items are applied only by this second call.
                return new ServerTask(returnItem.ExecuteMethod("ApplyViewItemsXml", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyViewItemsXml':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707 
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyViewItemsXmlServerTask ApplyViewItemsXml()
        {
            try
            {
                // The empty argument item is handed to ApplyViewItemsXmlServerTask, and nothing is
                // run yet.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyViewItemsXml", null);

                return new ApplyViewItemsXmlServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyViewItemsXml':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707 

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyMonitorState(string monitorState)
        {
            try
            {
                // Its single argument uses the property name that the read-only MonitorState
                // getter reads.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyMonitorState", null);
                returnItem.SetProperty("MonitorState", monitorState);

                // The state is applied only when the filled argument item is run here.
                return new ServerTask(returnItem.ExecuteMethod("ApplyMonitorState", null));
            }
            catch (ArgumentException ex)
            {
                // A logged ArgumentException is followed by a null return.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyMonitorState':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707 

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyMonitorStateServerTask ApplyMonitorState()
        {
            try
            {
                // This returns the argument item, neither filled in nor run, inside
                // ApplyMonitorStateServerTask.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyMonitorState", null);

                return new ApplyMonitorStateServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyMonitorState':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707 

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyLayout(string layoutPath)
        {
            try
            {
                // ApplyLayout needs only LayoutPath. It is the same argument that
                // ApplyCamerasAndLayout and ApplyTextAndLayout also set.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyLayout", null);
                returnItem.SetProperty("LayoutPath", layoutPath);

                // The layout is applied by this second ExecuteMethod call on the argument item.
                return new ServerTask(returnItem.ExecuteMethod("ApplyLayout", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyLayout':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyLayoutServerTask ApplyLayout()
        {
            try
            {
                // The unfilled argument item is passed to ApplyLayoutServerTask, and the layout is
                // not applied here.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyLayout", null);

                return new ApplyLayoutServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyLayout':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ApplyTextAndLayout(string textMessage, int beginPosition, string layoutPath)
        {
            try
            {
                // This uses the same two-step sequence with TextMessage, BeginPosition and
                // LayoutPath.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyTextAndLayout", null);
                returnItem.SetProperty("TextMessage", textMessage);
                // Invariant formatting keeps BeginPosition consistent with the other actions that
                // send a position.
                returnItem.SetProperty("BeginPosition", beginPosition.ToString(CultureInfo.InvariantCulture));
                returnItem.SetProperty("LayoutPath", layoutPath);

                // The text and layout are applied only by this call on the filled item.
                return new ServerTask(returnItem.ExecuteMethod("ApplyTextAndLayout", null));
            }
            catch (ArgumentException ex)
            {
                // Only an ArgumentException is caught. It is logged and the method returns null.
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyTextAndLayout':" + ex.Message);
            }
            return null;
        }
#pragma warning restore CA1707

#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ApplyTextAndLayoutServerTask ApplyTextAndLayout()
        {
            try
            {
                // The argument item is fetched and returned unfilled and unrun, inside
                // ApplyTextAndLayoutServerTask.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper returnItem = Wrapper.ExecuteMethod("ApplyTextAndLayout", null);

                return new ApplyTextAndLayoutServerTask(returnItem);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "Monitor", "Unable to call method 'ApplyTextAndLayout':" + ex.Message);
            }
            // Null here always follows a logged ArgumentException from ExecuteMethod.
            return null;
        }
#pragma warning restore CA1707 
    }
}
