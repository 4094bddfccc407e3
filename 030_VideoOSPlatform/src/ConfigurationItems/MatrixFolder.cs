/*
 * Represents the folder item that holds matrix items. It is built from a given item, path or FQID,
 * or by default from the master site's "/MatrixFolder" path. Matrixs lists the children whose
 * ItemType is "Matrix", creating new Matrix objects under the same server id on each read.
 * AddMatrix and RemoveMatrix call server methods in two steps: they fetch an invocation item from
 * the wrapper, set its inputs, execute the method again on that item and wrap the outcome in a
 * ServerTask. Their parameterless overloads return the fetched invocation item in a typed task,
 * and every method logs an ArgumentException and returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// MatrixFolder ConfigurationItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MatrixFolder: IConfigurationItem
    {
        /// <summary>
        /// MatrixFolder constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="matrixFolder">ConfigurationItem</param>
        public MatrixFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem matrixFolder)
            : base(serverId, matrixFolder)
        {
        }

        /// <summary>
        /// MatrixFolder constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="path">Path</param>
        public MatrixFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// MatrixFolder constructor
        /// </summary>
        /// <param name="fqid">FQID</param>
        public MatrixFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// MatrixFolder constructor
        /// </summary>
        public MatrixFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/MatrixFolder")
        {
        }

        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns a list of children Matrixs
        /// </summary>
        public ICollection<Matrix> Matrixs 
        { 
            get 
            {
                // Children are fetched anew on each read, so every access calls through the
                // wrapper and yields fresh Matrix instances rather than cached ones.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<Matrix> returnValue = new List<Matrix>();
                //Add children of type Matrix to the return value list
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in children)
                {
                    // Matching is an exact string comparison on ItemType, and children of any
                    // other type are skipped.
                    if (configItem.ItemType == "Matrix")
                        returnValue.Add(new Matrix(this.ServerId, configItem));
                }
                
                // A folder with no matching children returns an empty list, not null.
                return returnValue;  
            } 
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the AddMatrix method on MatrixFolder
        /// </summary>
        public ServerTask AddMatrix(string name, string description, string address, int port, SecureString password) 
        { 
            try 
            { 
                // The inputs are set on the returned invocation item, not on the folder, before
                // the method is executed on it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("AddMatrix");
                invokableWrapper2.SetProperty("Name", name);
                invokableWrapper2.SetProperty("Description", description);
                invokableWrapper2.SetProperty("Address", address);
                // The port is sent as an invariant-culture string, so 554 becomes "554" regardless
                // of the thread culture.
                invokableWrapper2.SetProperty("Port", port.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The password is handed to SetProperty as a SecureString and is not converted to
                // plain text in this method.
                invokableWrapper2.SetProperty("Password", password);
                return new ServerTask(invokableWrapper2.ExecuteMethod("AddMatrix"));
            }
            catch (ArgumentException ex) 
            {
                // Only ArgumentException is caught here; it is logged and the method falls through
                // to return null.
                EnvironmentManager.Instance.Log(false, "MatrixFolder", "Unable to call method 'AddMatrix':" + ex.Message);
            }
            return null; 
        }

        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the AddMatrix method on MatrixFolder
        /// </summary>
        public AddMatrixServerTask AddMatrix() 
        { 
            try 
            { 
                // Only the first ExecuteMethod runs, and the typed task receives the invocation
                // item with no inputs set.
                return new AddMatrixServerTask(Wrapper.ExecuteMethod("AddMatrix"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "MatrixFolder", "Unable to call method 'AddMatrix':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the RemoveMatrix method on MatrixFolder
        /// </summary>
        public ServerTask RemoveMatrix(string itemSelection) 
        { 
            try 
            { 
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("RemoveMatrix");
                // The selection string is passed through unchanged; this code does not validate
                // it.
                invokableWrapper2.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(invokableWrapper2.ExecuteMethod("RemoveMatrix"));
            }
            catch (ArgumentException ex) 
            {
                // As with AddMatrix, only argument errors are logged and turned into a null
                // result.
                EnvironmentManager.Instance.Log(false, "MatrixFolder", "Unable to call method 'RemoveMatrix':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the RemoveMatrix method on MatrixFolder
        /// </summary>
        public RemoveMatrixServerTask RemoveMatrix() 
        { 
            try 
            { 
                // Returns the unexecuted invocation item in a typed task, mirroring the
                // parameterless AddMatrix.
                return new RemoveMatrixServerTask(Wrapper.ExecuteMethod("RemoveMatrix"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "MatrixFolder", "Unable to call method 'RemoveMatrix':" + ex.Message);
            }
            return null; 
        }
    }
}
