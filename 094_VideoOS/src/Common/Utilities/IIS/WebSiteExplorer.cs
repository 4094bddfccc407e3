/*
 * Lists the web sites configured on the local web server through a DirectoryEntry and returns one
 * SiteInfo for each site binding that has a port. Sites of schema class IIsWebServer are kept,
 * except the one named administration web site, compared case-insensitively. Each binding is split
 * into address, port and header, and the address is resolved to a host name through IPHelper when
 * possible. An error inside one site drops the rest of that site, while an error outside the
 * per-site loop makes the whole call return null.
 */
namespace VideoOS.Common.Utilities.IIS
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Net;
    using VideoOS.Common.Utilities.Network;

    /// <summary>
    /// Tool to explore web sites.
    /// </summary>
    public static class WebSiteExplorer
    {
        /// <summary>
        /// Gets a list of all WebSites
        /// </summary>
        /// <returns></returns>
        public static List<SiteInfo> GetWebSites()
        {
            try
            {
                // Creating the entry does not bind to the directory yet. Binding errors appear
                // when Children is read, land in the outer catch and make the call return null.
                DirectoryEntry w3svc = new DirectoryEntry("IIS://localhost/W3SVC");
                List<SiteInfo> sitelist = new List<SiteInfo>();
                if (w3svc == null || w3svc.Children == null)
                    return null;
                foreach (object dObject in w3svc.Children)
                {
                    DirectoryEntry site = null;
                    if (dObject is DirectoryEntry)
                        site = dObject as DirectoryEntry;
                    if (site != null && site.SchemaClassName.ToLower() == "iiswebserver" && site.Name.ToLower() != "administration web site")
                    {
                        try
                        {
                            // ServerState is unboxed straight to int. A missing or non-int value
                            // throws, and the catch below then skips the site.
                            int state = (int)site.Properties["ServerState"].Value;

                            string serverComment = (string)site.Properties["ServerComment"].Value;
                            if (serverComment == null) serverComment = "";

                            // Handle serverbindings
                            Object[] bindings;
                            // ServerBindings may hold a single string or an array of strings. A
                            // single value is wrapped so the loop handles both cases the same way.
                            if (site.Properties["ServerBindings"].Value is Array)
                            {
                                bindings = (Object[])site.Properties["ServerBindings"].Value;
                            }
                            else
                            {
                                bindings = new Object[1];
                                bindings[0] = site.Properties["ServerBindings"].Value;
                            }

                            foreach (Object obj in bindings)
                            {
                                string binding = (string)obj;
                                // A binding such as ":80:" splits into an empty address, port "80"
                                // and an empty header, and is listed under host name localhost. A
                                // string with fewer than two colons throws here, which ends this
                                // site; bindings already added stay in the list.
                                string[] o_ = binding.Split(new char[] { ':' });
                                string ipAddress = o_[0];
                                string port = o_[1];
                                string header = o_[2];
                                IPHostEntry e = null;
                                if (ipAddress.Length > 0)
                                {
                                    try
                                    {
                                        // Resolution failures are ignored, and the raw address
                                        // string is then used as the host name.
                                        e = IPHelper.DnsGetHostEntry(ipAddress);
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch
                                    {
                                    }
                                    if (e == null)
                                    {
                                        e = new IPHostEntry();
                                        e.HostName = ipAddress;
                                    }
                                }
                                else
                                {
                                    e = new IPHostEntry();
                                    e.HostName = "localhost";
                                }
                                // Bindings with an empty port are dropped. A non-numeric port
                                // throws in int.Parse and ends this site like any other error.
                                if (port.Length > 0)
                                {
                                    sitelist.Add(new SiteInfo(site.Name, serverComment, e.HostName, int.Parse(port), state));
                                }
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return sitelist;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Siteinfo is used to describe each web site
    /// </summary>
    public class SiteInfo
    {
        public string Name { get; private set; }
        public string ServerComment { get; private set; }

        public string Address { get; private set; }
        public int Port { get; private set; }

        public SiteState State { get; private set; }

        /// <summary>
        /// The raw state number is cast to a SiteState without a range check, so values outside 1
        /// to 7 are kept and print as Unknown state.
        /// </summary>
        internal SiteInfo(string name, string serverComment, string address, int port,
            int state)
        {
            this.Name = name;
            this.ServerComment = serverComment;
            this.Address = address;
            this.Port = port;
            this.State = new SiteState((SiteState.STATETYPE)state);
        }

        public override string ToString()
        {
            // Produces, for example, "Intranet, binding=localhost:80, state=Started", using
            // SiteState.ToString for the state.
            return ServerComment + ", binding=" + this.Address + ":" + this.Port + ", state=" + this.State;
        }

        public class SiteState
        {
            /// <summary>
            /// starting is 1 and the others follow in order up to continuing at 7. The numbers read
            /// from ServerState are cast directly onto these members.
            /// </summary>
            public enum STATETYPE { starting = 1, started, stopping, stopped, pausing, paused, continuing }

            public STATETYPE State { get; private set; }

            internal SiteState(STATETYPE state)
            {
                this.State = state;
            }

            public override string ToString()
            {
                switch (this.State)
                {
                    case STATETYPE.starting:
                        return "Starting";
                    case STATETYPE.started:
                        return "Started";
                    case STATETYPE.stopping:
                        return "Stopping";
                    case STATETYPE.stopped:
                        return "Stopped";
                    case STATETYPE.pausing:
                        return "Pausing";
                    case STATETYPE.paused:
                        return "Paused";
                    case STATETYPE.continuing:
                        return "Continuing";
                    default:
                        return "Unknown state";
                }
            }
        }
    }
}
