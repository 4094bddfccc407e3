using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Parameters for a declarative UI element.
    /// </summary>
    public class LinkParameter
    {
        /// <summary>
        /// The counter is static, so every LinkParameter in the process shares it.
        /// </summary>
        private static int id = 0;
        string _defaultText;
        string _linkId;
        string _linkText;
        string _selection;
        PickerType _pickerType;
        int _dependency;
        string _dependencyErrorText;
        bool _missingSelection;
        PickerParameterBase _pickerParameters;

        /// <summary>
        /// Gets the get new id.
        /// </summary>
        /// <value>The get new id.</value>
        public static string GetNewId
        {
            get
            {
                id++;
                // The counter wraps from 1000 back to 0, so ids run from 1 to 1000, then 0, and
                // repeat. Ids are unique only within 1001 consecutive creations.
                if (id > 1000)
                    id = 0;
                return string.Format(CultureInfo.InvariantCulture, "LinkId={0}", id.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkParameter"/> class.
        /// </summary>
        /// <param name="pickerType">Type of the picker.</param>
        /// <param name="defaultText">The default text.</param>
        /// <param name="dependency">The dependency.</param>
        /// <param name="dependencyErrorText">The dependency error text.</param>
        public LinkParameter(PickerType pickerType, string defaultText, int dependency, string dependencyErrorText) :
            this(pickerType, defaultText)
        {
            _dependency = dependency;
            _dependencyErrorText = dependencyErrorText;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkParameter"/> class.
        /// </summary>
        /// <param name="pickerType">Type of the picker.</param>
        /// <param name="defaultText">The default text.</param>
        /// <param name="selection">The selection.</param>
        public LinkParameter(PickerType pickerType, string defaultText, string selection) :
            this(pickerType, defaultText)
        {
            _selection = selection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkParameter"/> class.
        /// </summary>
        /// <param name="pickerType">Type of the picker.</param>
        /// <param name="pickerParameters">The picker parameters.</param>
        /// <param name="defaultText">The default text.</param>
        /// <param name="selection">The selection.</param>
        public LinkParameter(PickerType pickerType, PickerParameterBase pickerParameters, string defaultText, string selection) :
            this(pickerType, defaultText, selection)
        {
            _pickerParameters = pickerParameters;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkParameter"/> class.
        /// </summary>
        /// <param name="pickerType">Type of the picker.</param>
        /// <param name="pickerParameters">The picker parameters.</param>
        /// <param name="defaultText">The default text.</param>
        public LinkParameter(PickerType pickerType, PickerParameterBase pickerParameters, string defaultText) :
            this(pickerType, defaultText)
        {
            _pickerParameters = pickerParameters;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkParameter"/> class.
        /// </summary>
        /// <param name="pickerType">Type of the picker.</param>
        /// <param name="defaultText">The default text.</param>
        public LinkParameter(PickerType pickerType, string defaultText)
        {
            _pickerType = pickerType;
            _defaultText = defaultText;
            // Every constructor reaches this one, so each instance takes exactly one new id.
            _linkId = GetNewId;
            _linkText = "";
            _selection = "";
            // -1 is the default dependency value when none is given.
            _dependency = -1;
            _dependencyErrorText = "";
            _missingSelection = false;
            _pickerParameters = null;
        }

        /// <summary>
        /// Gets the link id.
        /// </summary>
        /// <value>The link id.</value>
        public string LinkId
        {
            [DebuggerStepThrough]
            get
            {
                return _linkId;
            }
        }

        /// <summary>
        /// Gets the type of the picker.
        /// </summary>
        /// <value>The type of the picker.</value>
        public PickerType PickerType
        {
            [DebuggerStepThrough]
            get
            {
                return _pickerType;
            }
        }

        /// <summary>
        /// Gets additional PickerParameters that the producer is requesting.
        /// </summary>
        /// <value>Producer specified additional parameters.</value>
        public PickerParameterBase PickerParameters
        {
            [DebuggerStepThrough]
            get
            {
                return _pickerParameters;
            }
        }

        /// <summary>
        /// Gets or sets the selection.
        /// </summary>
        /// <value>The selection.</value>
        public string Selection
        {
            [DebuggerStepThrough]
            get
            {
                return _selection;
            }
            [DebuggerStepThrough]
            set
            {
                _selection = value;
            }
        }

        /// <summary>
        /// Gets the link text.
        /// </summary>
        /// <value>The text.</value>
        public string LinkText
        {
            get
            {
                // A null selection counts as selected, the same as in IsSelected, so the empty
                // link text is shown rather than the default text.
                if (_selection == null || _selection.Length > 0)
                    return _linkText;
                return _defaultText;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _selection == null || _selection.Length > 0;
            }
        }

        /// <summary>
        /// Gets the dependency.
        /// </summary>
        /// <value>The dependency.</value>
        public int Dependency
        {
            [DebuggerStepThrough]
            get
            {
                return _dependency;
            }
        }

        /// <summary>
        /// Gets the dependency error text.
        /// </summary>
        /// <value>The dependency error text.</value>
        public string DependencyErrorText
        {
            [DebuggerStepThrough]
            get
            {
                return _dependencyErrorText;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LinkParameter"/> is missing selection.
        /// </summary>
        /// <value><c>true</c> if missing selection; otherwise, <c>false</c>.</value>
        public bool MissingSelection
        {
            [DebuggerStepThrough]
            get
            {
                return _missingSelection;
            }
            [DebuggerStepThrough]
            set
            {
                _missingSelection = value;
            }
        }

        /// <summary>
        /// Sets the selection.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <param name="linkText">The text.</param>
        /// <remarks>Called from the picker if selection was changed</remarks>
        public void SetSelection(string selection, string linkText)
        {
            // An empty selection clears both fields to "". Null is stored as null and is treated
            // as a selection.
            if (selection == null || selection.Length > 0)
            {
                _selection = selection;
                _linkText = linkText;
            }
            else
            {
                _selection = "";
                _linkText = "";
            }
            // Any call, even one that clears the selection, resets the missing flag. Validate sets
            // it again.
            _missingSelection = false;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        /// <remarks>is called to by the UI control to check if the user made a selection</remarks>
        public bool Validate()
        {
            // The same test as IsSelected. Only an empty string is invalid, and the result is also
            // recorded in MissingSelection.
            bool valid = _selection == null || _selection.Length > 0;
            _missingSelection = !valid;
            return valid;
        }

    }
}
