using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Describes a single DRARIVEL kind or kind and a sub-set of sub-kinds valid for
    /// use as filters for DRARIVEL pickers.  
    /// </summary>
    public class DRARIVELFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELFilter"/> class.
        /// </summary>
        /// <param name="kind">The kind.</param>
        public DRARIVELFilter(Guid kind) : this(kind, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELFilter"/> class.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="subKinds">The sub kinds.</param>
        public DRARIVELFilter(Guid kind, IEnumerable<Guid> subKinds)
        {
            Kind = kind;
            if (subKinds == null)
            {
                // An empty array stands for "no sub-kinds", so SubKinds is never null and the
                // checks in CheckAllDRARIVELFilters can call Count() safely.
                SubKinds = new Guid[0];
            }
            else
            {
                // The sequence is copied into a list, so a lazy or changing source is read only
                // once, here.
                SubKinds = new List<Guid>(subKinds);
            }
        }

        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>The kind.</value>
        /// <remarks>N.B. currently only Camera kinds are allowed, this is a minor limitation because it was 
        /// not apparetn any other kinds really needed filtering at the time of implementation.  It is a minor
        /// limitation because this could easily be supported in the future.</remarks>
        public Guid Kind { get; private set; }

        /// <summary>
        /// Gets the sub kinds.
        /// </summary>
        /// <value>The sub kinds.</value>
        public IEnumerable<Guid> SubKinds { get; private set; }

        /// <summary>
        /// Checks if two sets of <see cref="DRARIVELFilter"/> are compatible.  As DRARIVELFilter is
        /// only really useful in sets this method checks that a set of filters and anothe set of
        /// filters have compatible sets of kinds and sub kinds that can be used to support picking
        /// values in a consumer or producer pair.  Also check that proper rules are met for more than
        /// one kind in either set.  
        /// </summary>
        /// <param name="eventFilters">Event filters.</param>
        /// <param name="actionFilters">Action filters.</param>
        /// <returns>
        /// 	<c>true</c> if set of filters are compatible; otherwise, <c>false</c>.
        /// </returns>
        public static bool CheckAllDRARIVELFilters(
            IEnumerable<DRARIVELFilter> eventFilters,
            IEnumerable<DRARIVELFilter> actionFilters)
        {
            if (eventFilters == null)
            {
                throw new ArgumentNullException(nameof(eventFilters));
            }
            // Count() enumerates the sequence, and so do the repeated Count() and Any() calls
            // below. A lazy sequence is evaluated many times.
            if (eventFilters.Count() == 0)
            {
                throw new ArgumentException("eventFilters cannot be empty");
            }
            if (actionFilters == null)
            {
                throw new ArgumentNullException(nameof(actionFilters));
            }
            if (actionFilters.Count() == 0)
            {
                throw new ArgumentException("actionFilters cannot be empty");
            }

            // Once a set has more than one kind, any sub-kind in it makes the pair incompatible.
            if (eventFilters.Count() > 1)
            {
                // if the filter list contains multiple kinds then no filter may have sub-kinds
                if (eventFilters.Any(f => f.SubKinds.Count() > 0))
                {
                    return false;
                }
            }
            if (actionFilters.Count() > 1)
            {
                // if the filter list contains multiple kinds then no filter may have sub-kinds
                if (actionFilters.Any(f => f.SubKinds.Count() > 0))
                {
                    return false;
                }
            }

            // if either filter mentions a kind with sub-kinds then both filters
            // must only have one kind any other state is forbidden since it makes the
            // lngic complex (and may support multiple kinds with sub kinds someday)
            if (eventFilters.Any(f => f.SubKinds.Count() > 0) != actionFilters.Any(f => f.SubKinds.Count() > 0))
            {
                return false;
            }

            bool allMatch = true;

            // do sets match
            foreach (DRARIVELFilter eventFilter in eventFilters)
            {
                // verify that every event filter is matched with an action filter
                bool match = false;
                foreach (DRARIVELFilter actionFilter in actionFilters)
                {
                    // Matching is by kind first. Sub-kinds are only looked at for the first action
                    // filter with the same kind.
                    match = (eventFilter.Kind == actionFilter.Kind);

                    if (match)
                    {
                        // kind match found in action filer test sub-kinds

                        // skip optimization if no sub-kinds specified
                        if (actionFilter.SubKinds.Count() <= 0)
                        {
                            // An action filter without sub-kinds accepts any event filter of that
                            // kind.
                            break;
                        }

                        // default to subkind match
                        match = true;

                        // do sub-kind sets match
                        foreach (Guid eventSubKind in eventFilter.SubKinds)
                        {
                            // Every event sub-kind must appear in the action's sub-kinds. Event
                            // [A] with action [A,B] matches, but event [A,C] does not.
                            match &= actionFilter.SubKinds.Contains(eventSubKind);
                        }
                        break;
                    }
                }
                // A single event filter with no matching action kind makes the whole result false.
                // Extra action kinds are not checked in reverse.
                allMatch &= match;
            }

            return allMatch;
        }
    }

    /// <summary>
    /// Picker parameters for MIPguids
    /// </summary>
    public class PickerParameterDRARIVEL : PickerParameterBase
    {
        /// <summary>
        /// The supported DRARIVEL filters for use in a event/action rule.  The event filters and action filters
        /// are defined to match each other (used to make sure the picker returns DRARIVEL guids that they
        /// will be compatible for use as parent-child items in the rule).  Currently, only camera kinds
        /// are allowed and filters can be set to support filtering exact or any child cameras.  
        /// <list type="table">
        /// <listheader> 
        ///  <term>Actions</term>
        ///  <description>Need set of DRARIVEL item matching the Events selected</description>
        /// </listheader>
        /// <item>
        ///  <term>Events</term>
        ///  <description>Need set of DRARIVEL item matching the actions selected</description>
        /// </item>
        /// <item>
        ///  <term>This camera</term>
        ///  <description>selected camera</description>
        /// </item>
        /// <item>
        ///  <term>This camera and its child cameras</term>
        ///  <description>selected camera + all child cameras</description>
        /// </item>
        /// <item>
        ///  <term>This camera or its child cameras</term>
        ///  <description>selected camera or any child camera</description>
        /// </item>
        /// <item>
        ///  <term>Any camera</term>
        ///  <description>all cameras</description>
        /// </item>
        /// <item>
        ///  <term>All cameras or any of their child cameras</term>
        ///  <description>all cameras and any child cameras</description>
        /// </item>
        /// </list>
        /// If More than once kind is supported then no filters may contain and addtional sub-kind
        /// information as it makes the consumer/producer communication chain cluttered and should
        /// therefore never be needed.
        /// </summary>
        /// <value>The DRARIVEL filters.</value>
        public IEnumerable<DRARIVELFilter> DRARIVELFilters { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterDRARIVEL"/> class.
        /// </summary>
        /// <param name="drarivelFilters">The drarivel filters.</param>
        public PickerParameterDRARIVEL(IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            // The filters are stored as given. CheckAllDRARIVELFilters is not called here.
            DRARIVELFilters = drarivelFilters;
        }
    }
}
