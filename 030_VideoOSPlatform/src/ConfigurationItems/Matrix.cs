/*
 * Exposes one matrix configuration item through the inherited Wrapper. Simple properties read and
 * write named string values on that wrapper, and each server method follows the same two-step
 * invocation. A call first asks the wrapper for an invocation item with ExecuteMethod, sets that
 * item's input properties, then calls ExecuteMethod with the same name on it and wraps the result
 * in a ServerTask. Each parameterless overload stops after the first step and returns that
 * invocation item inside a typed task instead. Only an ArgumentException is caught: it is logged
 * and the method returns null, so callers must check for null, while other exceptions reach the
 * caller.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Matrix ConfigurationItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Matrix: IConfigurationItem
    {
        /// <summary>
        /// Matrix constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="matrix">ConfigurationItem</param>
        public Matrix(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem matrix)
            : base(serverId, matrix)
        {
        }

        /// <summary>
        /// Matrix constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="path">Path</param>
        public Matrix(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Matrix constructor
        /// </summary>
        /// <param name="fqid">FQID</param>
        public Matrix(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Read-only: the raw string from the wrapper is returned without any conversion or check.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the Id property
        /// </summary>
        public string Id { get { return Wrapper.GetPropertyValue("Id"); } }
        /// <summary>
        /// The setter writes the new value into the wrapper and then flags the wrapper as dirty.
        /// Both steps run on every assignment, even when the value is unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Gets or sets the Address property
        /// </summary>
        public string Address { get { return Wrapper.GetPropertyValue("Address"); } set { Wrapper.SetPropertyValue("Address", value); Wrapper.IsDirty = true;} }
        /// <summary>
        /// Stored as a string: the setter formats the number with the invariant culture, so 8080 is
        /// written as "8080" with no group separator whatever the thread culture.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Gets or sets the Port property
        /// </summary>
        public int Port { get { string val = Wrapper.GetPropertyValue("Port");
                                int tmpNumber = 0;
                                // Any text int.TryParse rejects, such as an empty or non-numeric
                                // string, reads as 0, so a stored 0 cannot be told apart from a
                                // missing or unreadable port; "8080" reads as 8080.
                                if(int.TryParse(val, out tmpNumber))
                                  return tmpNumber;
                                return 0;
                              } set { Wrapper.SetPropertyValue("Port", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); Wrapper.IsDirty = true;} }
        /// <summary>
        /// The password stays a SecureString in both directions. It is read through
        /// GetPropertySecureValue and written by passing the SecureString itself to
        /// SetPropertyValue, never turned into a plain string here.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Gets or sets the Password property
        /// </summary>
        public SecureString SecurePassword { get { return Wrapper.GetPropertySecureValue("Password"); } set { Wrapper.SetPropertyValue("Password", value); Wrapper.IsDirty = true;} }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the LastModified property
        /// </summary>
        public DateTime LastModified { get { DateTime tmpDateTime;
                                             // DateTime.TryParse uses the current culture. A value
                                             // it cannot parse, including an empty one, yields
                                             // DateTime.MinValue rather than an exception.
                                             return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out tmpDateTime) ? tmpDateTime : DateTime.MinValue;
                                           } }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the ChangeSecurityPermissions method on Matrix
        /// </summary>
        public ServerTask ChangeSecurityPermissions(string userPath) 
        { 
            try 
            { 
                // Step one returns a separate invocation item, and the argument is set on that
                // item, not on the matrix item itself.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("ChangeSecurityPermissions");
                invokableWrapper2.SetProperty("UserPath", userPath);
                // Step two runs the method of the same name on the invocation item, and its result
                // becomes the returned ServerTask.
                return new ServerTask(invokableWrapper2.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch (ArgumentException ex) 
            {
                // Only argument errors are logged and swallowed, leading to the null below. Any
                // other exception from either step propagates to the caller.
                EnvironmentManager.Instance.Log(false, "Matrix", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the ChangeSecurityPermissions method on Matrix
        /// </summary>
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions() 
        { 
            try 
            { 
                // Unlike the overload with a user path, only the first ExecuteMethod runs, so the
                // typed task receives the invocation item with no properties set.
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "Matrix", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the MatrixCommand method on Matrix
        /// </summary>
        public ServerTask MatrixCommand(string matrixCommandType, Collection<string> matrixCameraList) 
        { 
            try 
            { 
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("MatrixCommand");
                invokableWrapper2.SetProperty("MatrixCommandType", matrixCommandType);
                // The whole camera list is passed as one property value; its contents are not
                // checked here.
                invokableWrapper2.SetProperty("MatrixCameraList", matrixCameraList);
                return new ServerTask(invokableWrapper2.ExecuteMethod("MatrixCommand"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "Matrix", "Unable to call method 'MatrixCommand':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the MatrixCommand method on Matrix
        /// </summary>
        public MatrixCommandServerTask MatrixCommand() 
        { 
            try 
            { 
                // Same single-step pattern: the typed task gets the bare invocation item and the
                // method itself is not executed here.
                return new MatrixCommandServerTask(Wrapper.ExecuteMethod("MatrixCommand"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "Matrix", "Unable to call method 'MatrixCommand':" + ex.Message);
            }
            return null; 
        }
    }
}
