using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary/>
    public class LinkParam
    {
        #region Private fields

        /// <summary>
        /// A single counter shared by every LinkParam, with no locking, so parallel construction
        /// can hand out the same id.
        /// </summary>
        private static int id;
        private string defaultText;
        private string linkId;
        private string linkText;
        private string selection;
        private PickerType pickerType;
        private int dependency;
        private string dependencyErrorText;
        private bool missingSelection;
        private PickerParamBase pickerParams;

        #endregion Private fields

        #region Public methods

        /// <summary>
        /// Create a new unique Id for defining a link parameter
        /// </summary>
        public static string GetNewId()
        {
            // Wraps after 1000 back to 0, so ids repeat after 1001 links; a rule needing more
            // distinct links at once would get duplicates.
            ++id;
            if (id > 1000)
                id = 0;

            // build a string in a way that the result will not depend on culture settings - required!
            return String.Format(CultureInfo.InvariantCulture, "LinkId={0}", 
                id.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Constructor when DependencyType is used
        /// </summary>
        /// <param name="pickerType">Picker type to use</param>
        /// <param name="defaultText">Text to show when nothing is selected</param>
        /// <param name="dependency">0-3 (0 is no dependency)</param>
        /// <param name="dependencyErrorText">Warning text</param>
        public LinkParam(PickerType pickerType, string defaultText, int dependency, string dependencyErrorText)
            : this(pickerType, defaultText)
        {
            this.dependency = dependency;
            this.dependencyErrorText = dependencyErrorText;
        }
        /// <summary/>
        /// <param name="pickerType"></param>
        /// <param name="defaultText"></param>
        /// <param name="selection"></param>
        public LinkParam(PickerType pickerType, string defaultText, string selection)
            : this(pickerType, defaultText)
        {
            this.selection = selection;
        }
        /// <summary/>
        /// <param name="pickerType"></param>
        /// <param name="pickerParams"></param>
        /// <param name="defaultText"></param>
        /// <param name="selection"></param>
        public LinkParam(PickerType pickerType, PickerParamBase pickerParams, string defaultText, string selection)
            : this(pickerType, defaultText, selection)
        {
            this.pickerParams = pickerParams;
        }
        /// <summary/>
        /// <param name="pickerType"></param>
        /// <param name="pickerParams"></param>
        /// <param name="defaultText"></param>
        public LinkParam(PickerType pickerType, PickerParamBase pickerParams, string defaultText)
            : this(pickerType, defaultText)
        {
            this.pickerParams = pickerParams;
        }

        /// <summary/>
        /// <param name="pickerType"></param>
        /// <param name="defaultText"></param>
        public LinkParam(PickerType pickerType, string defaultText)
        {
            this.pickerType = pickerType;
            this.defaultText = defaultText;
            this.linkId = GetNewId();
            this.linkText = "";
            this.selection = "";
            // Defaults to -1, though the dependency constructor documents 0 as meaning no
            // dependency.
            this.dependency = -1;
            this.dependencyErrorText = "";
            this.missingSelection = false;
            // Null means no picker parameters; per the picker parameter docs, the picker then uses
            // its Positive defaults.
            this.pickerParams = null;
        }

        /// <summary>
        /// Id of link created by the rule parser
        /// </summary>
        public string LinkId { get { return linkId; } }
        /// <summary>
        /// Picker type to use when starting editor
        /// </summary>
        public PickerType PickerType { get { return pickerType; } }
        /// <summary/>
        public PickerParamBase PickerParams { get { return pickerParams; } }
        /// <summary/>
        public string Selection { get { return selection; } set { selection = value; } }
        /// <summary/>
        public string LinkText
        {
            // The default text shows whenever selection is empty, even if linkText was set.
            get
            {
                if (selection == "")
                    return defaultText;
                return linkText;
			}
        }
        /// <summary/>
        public bool IsSelected { get { return selection != ""; } }
        /// <summary/>
        public int Dependency { get { return dependency; } }
        /// <summary/>
        public string DependencyErrorText { get { return dependencyErrorText; } }
        /// <summary/>
        public bool MissingSelection { get { return missingSelection; } set { missingSelection = value; } }

        /// <summary/>
        /// <param name="selection"></param>
        /// <param name="linkText"></param>
        public void SetSelection(string selection, string linkText)
        {
            // An empty selection clears both values, so the supplied linkText is dropped. Any call
            // also clears the missing-selection mark.
            if (selection != "")
            {
                this.selection = selection;
                this.linkText = linkText;
            }
            else
            {
                this.selection = "";
                this.linkText = "";
            }
            this.missingSelection = false;
        }

        /// <summary/>
        public bool Validate()
        {
            // Also sets MissingSelection, so each call refreshes the flag the editor shows.
            bool valid = (selection != "");
            missingSelection = !valid;
            return valid;
        }
        #endregion Public methods

    }

    /// <summary/>
    public class ActionParams
    {
        private Hashtable parameters;

        /// <summary/>
        public ActionParams(Hashtable parameters)
        {
            this.parameters = parameters;
        }
        /// <summary/>
        public string this[string paramName]
        {
            get
            {
                // Missing keys and null values both come back as "". A value that is not a string
                // throws InvalidCastException.
                string ss = (string)parameters[paramName];
                if (ss != null)
                    return ss;
                return "";
            }
        }
    }
}
