namespace VideoOS.Administration.AddIn
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Example on how to parse uri that should cause a navigation
    /// </summary>
    public class NavigationUri
    {
        private Uri _url;

        /// <summary>
        /// Order must match the numeric values of NavigationAction: Action casts the matching index
        /// straight to that enum, so "goto" is 0 and "unknown" is 3.
        /// </summary>
        private static readonly string[] NavigationActionText =
            {
                "goto",
                "help",
                "action",
                "unknown"
            };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uri"></param>
        public NavigationUri(Uri uri)
        {
            // Not checked for null; every property dereferences it.
            _url = uri;
        }

        /// <summary>
        /// Determines if this is a navigation uri
        /// </summary>
        public bool IsNavigationUri
        {
            get
            {
                return _url.Scheme.ToUpper(CultureInfo.InvariantCulture) == "navigation".ToUpper(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The action to be carried out in the targeted task (goto, help, unknown)
        /// </summary>
        public VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs.NavigationAction Action
        {
            get
            {
                int i = 0;
                foreach (string s in NavigationActionText)
                {
                    if (_url.Authority.ToUpper(CultureInfo.InvariantCulture) == s.ToUpper(CultureInfo.InvariantCulture))
                    {
                        return (VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs.NavigationAction)i;
                    }
                    i++;
                }

                // Any other authority, including an empty one, maps to Unknown.
                return VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs.NavigationAction.Unknown;
            }
        }

        /// <summary>
        /// The logical name (userid) of the object to navigate to.
        /// </summary>
        public string ID
        {
            get
            {
                // The _url.LocalPath property has a bug that doesn't return the part after the poundsign (#) for pathless schemes.
                return _url.PathAndQuery.Remove(0, 1);
            }
        }
    }
}
