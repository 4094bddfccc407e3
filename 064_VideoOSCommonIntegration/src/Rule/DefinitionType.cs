using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Flag values that can be combined to pick which parts of a rule definition are involved.
    /// Example: Type | ConditionList = 3.
    /// </summary>
    [Flags]
    public enum DefinitionType
    {
        /// <summary>
        /// The rule type.
        /// </summary>
        Type = 1,
        /// <summary>
        /// The rule's conditions.
        /// </summary>
        ConditionList = 2,
        /// <summary>
        /// Actions run when the rule starts.
        /// </summary>
        StartActionList = 4,
        /// <summary>
        /// Actions run when the rule stops.
        /// </summary>
        StopActionList = 8,
        // The members below are the ones that the admin add-in's rule definitions (080) name. Their values are this tree's
        // own (nothing here gives them): RuleDefinitions.GetDefinitionList asks for Condition, Action, StopAction or Missing
        // (the stop types) and IsInDefinitionType tests for any shared bit, so each tag has a bit of its own and carries the
        // lists it is offered in: conditions (Default) the condition list, the start halves of start/stop pairs (Service,
        // ActionStart) the action list, their stop halves (CounterService, ActionEnd) the stop action list, the others both.
        Condition = 0x10,
        Action = 0x20,
        StopAction = 0x40,
        Missing = 0x80,
        Default = 0x100 | Condition,
        Service = 0x200 | Action,
        CounterService = 0x400 | StopAction,
        ActionStart = 0x800 | Action,
        ActionEnd = 0x1000 | StopAction,
        Function = 0x2000 | Action | StopAction,
        Instance = 0x4000 | Action | StopAction,
        Wizard = 0x8000 | Action | StopAction,
        WizardTextOnly = 0x10000 | Action | StopAction,
        WizardFrameText = 0x20000 | Action | StopAction,
        LongDescriptionWithCounterActionPicker = 0x40000 | Action | StopAction,
        LongDescriptionWithTimeProfilePickerAndCounterAction = 0x80000 | Action | StopAction
    }
}
