using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// User variable manager in charge of defining/updating user variables with their values
    /// as well as providing the values for these variables to actions
    /// </summary>
    public sealed class RuleVariableManager
    {
        /// <summary>
        /// Dictionary containing user variables definitions
        /// </summary>    
        Dictionary<Guid, UserVariable> userVariablesDefined;

        /// <summary>
        /// Dictionary containing user variable values for rules
        /// </summary>
        Dictionary<Guid, Dictionary<Guid, UserVariable>> userVariablesValues;
        
        /// <summary>
        /// Lock object
        /// </summary>    
        object lockObj;

        /// <summary>
        /// All three fields are used under lockObj, so every public member must take the lock
        /// before reading or changing either dictionary.
        /// </summary>
        internal RuleVariableManager()
        {
            lockObj = new object();            
            userVariablesDefined = new Dictionary<Guid, UserVariable>();
            userVariablesValues = new Dictionary<Guid, Dictionary<Guid, UserVariable>>();
        }

        /// <summary>
        /// Sets user variables configuration
        /// </summary>
        /// <param name="dataset">Configuration</param>
        /// <exception cref="ArgumentNullException">Thrown if the dataset is null</exception>
        public void SetConfiguration(ConfigurationDataSet dataset)
        {
            if (dataset == null)
            {
                throw new ArgumentNullException("dataset");
            }
            // Rows are added, never replaced, so calling this twice with the same variable ids
            // throws on the duplicate key; a row whose IDVariable is not a Guid string throws from
            // the Guid constructor.
            lock (lockObj)
            {
                foreach (ConfigurationDataSet.RuleVariablesRow distinctVariablesRow in dataset.RuleVariables.Rows)
                {
                    UserVariable variable = new UserVariable(new Guid(distinctVariablesRow.IDVariable), 
                        distinctVariablesRow.Name, distinctVariablesRow.Value);
                    userVariablesDefined.Add(variable.ID, variable);
                }
            }
        }

        /// <summary>
        /// Updates user variable configuration (add/delete/update variables)
        /// </summary>
        /// <param name="rulesInfo">Rule information from configuration change</param>
        /// <exception cref="ArgumentNullException">Thrown if rulesInfo is null</exception>
        /// <returns>True if configuration updated; otherwise false (no diffs)</returns>
        public bool UpdateConfiguration(ConfigureRulesInfo rulesInfo)
        {
            if (rulesInfo == null) {
                throw new ArgumentNullException("rulesInfo");
            }

            bool updated = false;
            lock (lockObj)
            {
                // A non-null change list counts as an update even when it holds no rows, so true
                // means "changes were supplied", not "something differed".
                if (rulesInfo.RuleVariablesChanges != null)
                {
                    updated = true;
                    foreach (ConfigurationDataSet.RuleVariablesRow resultRow in rulesInfo.RuleVariablesChanges)
                    {
                        DataRowState rowState = resultRow.RowState;
                        switch (rowState)
                        {
                            case DataRowState.Added:
                                // add an element to the dictionary
                                UserVariable variable = new UserVariable(new Guid(resultRow.IDVariable), resultRow.Name, resultRow.Value);
                                userVariablesDefined.Add(variable.ID, variable);
                                break;
                            case DataRowState.Modified:
                                // get the variable to modify
                                {
                                    Guid variableGuid = new Guid(resultRow.IDVariable);
                                    // The indexer throws KeyNotFoundException if a modified row
                                    // names a variable that was never defined here.
                                    UserVariable userVar = userVariablesDefined[variableGuid];
                                    userVar.Name = resultRow.Name;
                                    userVar.Value = resultRow.Value;
                                    // Reset drops every per-object copy, so later reads fall back
                                    // to the new defined value.
                                    if (resultRow.Reset)
                                    {
                                        // remove instance variables for all objects
                                        RemoveAnyInstanceVariables(variableGuid);
                                    }
                                }
                                break;
                            case DataRowState.Deleted:
                                // delete the UserVariableDefined
                                {   
                                    // A deleted DataRow only allows reading its Original version,
                                    // so the id is taken from there; reading resultRow.IDVariable
                                    // directly would throw.
                                    Guid variableGuid = new Guid((string)resultRow[ConfigurationDataSet.ReadOnlyInstance.RuleVariables.IDVariableColumn.ColumnName, DataRowVersion.Original]);
                                    // Per-object values are removed first, because ResetVariables
                                    // ignores ids whose variable is no longer in
                                    // userVariablesDefined.
                                    RemoveAnyInstanceVariables(variableGuid);
                                    userVariablesDefined.Remove(variableGuid);
                                }
                                break;
                        }
                    }
                }
            }
            return updated;
        }


        /// <summary>
        /// Runs only inside the lock already taken by UpdateConfiguration; the Monitor lock is
        /// re-entrant, so ResetVariables can take it again. The keys are copied because
        /// ResetVariables removes entries from userVariablesValues while it loops.
        /// </summary>
        private void RemoveAnyInstanceVariables(Guid variableId)
        {
            Guid[] ids = new List<Guid>(userVariablesValues.Keys).ToArray();
            ResetVariables(ids, variableId);
        }
        
        /// <summary>
        /// Sets variable value for the specified Id and variable Id
        /// </summary>
        /// <param name="ids">The ids to match</param>
        /// <param name="variableId">The variable Id to modify</param>
        /// <param name="value">The variable value for the Id</param>
        /// <exception cref="ArgumentNullException">Thrown if ids are null</exception>        
        public void SetVariables(Guid[] ids, Guid variableId, string value)
        {
            if (ids == null) {
                throw new ArgumentNullException("ids");
            }
            lock (lockObj)
            {
                // Undefined variable ids are ignored silently. An empty ids array does nothing.
                if (userVariablesDefined.ContainsKey(variableId))
                {
                    foreach (Guid id in ids)
                    {
                        if (!userVariablesValues.ContainsKey(id))
                        {
                            userVariablesValues.Add(id, new Dictionary<Guid, UserVariable>());
                        }
                        Dictionary<Guid, UserVariable> variableValue = userVariablesValues[id];
                        // A value that already exists for the object is overwritten with the
                        // new value.
                        if (!variableValue.ContainsKey(variableId))
                        {
                            // a new variable, first add to dictionary
                            UserVariable variable = new UserVariable(userVariablesDefined[variableId]);
                            variable.Value = value;
                            variableValue.Add(variable.ID, variable);
                        }
                        else
                        {
                            variableValue[variableId].Value = value;
                        }
                    }
                }
            }
        }
         
        /// <summary>
        /// Resets variable value to default value based on the Id and variable Id
        /// </summary>
        /// <param name="ids">The ids to match</param>
        /// <param name="variableId">The variable Id to modify</param>
        /// <exception cref="ArgumentNullException">Thrown if ids are null</exception>        
        public void ResetVariables(Guid[] ids, Guid variableId)
        {
            if (ids == null) {
                throw new ArgumentNullException("ids");
            }
            lock (lockObj)
            {
                if (userVariablesDefined.ContainsKey(variableId))
                {
                    foreach (Guid id in ids)
                    {
                        if (userVariablesValues.ContainsKey(id))
                        {
                            Dictionary<Guid, UserVariable> variableValue = userVariablesValues[id];
                            variableValue.Remove(variableId);
                            // Empty inner dictionaries are dropped, so a key in
                            // userVariablesValues always means that object holds at least one
                            // value.
                            if (variableValue.Count == 0)
                            {
                                userVariablesValues.Remove(id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the variable value for the specified Id and variable Id
        /// </summary>
        /// <param name="id">The ids to match</param>
        /// <param name="variableId">The variable Id to match</param>        
        public string GetVariableValue(Guid id, Guid variableId)
        {
            // Returns string.Empty when the variable is not defined. The defined value is used
            // when there is no stored value or the stored value is null.
            string value = string.Empty;
            lock (lockObj)
            {
                if (userVariablesDefined.ContainsKey(variableId))
                {
                    value = null;
                    if (userVariablesValues.ContainsKey(id))
                    {
                        Dictionary<Guid, UserVariable> variableValue = userVariablesValues[id];
                        if (variableValue.ContainsKey(variableId))
                        {
                            value = variableValue[variableId].Value;
                        }
                    }
                    if (value == null)
                    {
                        UserVariable variable = userVariablesDefined[variableId];
                        value = variable.Value;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// User variable definition.
        /// </summary>
        private class UserVariable
        {
            /// <summary>
            /// Variable ID
            /// </summary>
            public Guid ID { get; set; }
            /// <summary>
            /// Variable name
            /// </summary>
            public string Name { get; set; }
            /// <summary>            
            /// Variable value
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="id">Variable Id</param>
            /// <param name="name">Variable name</param>
            /// <param name="value">The variable value</param>
            public UserVariable(Guid id, string name, string value)
            {
                ID = id;
                Name = name;
                Value = value;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="userVarDefined">Variable to clone</param>            
            public UserVariable(UserVariable userVarDefined)
                : this(userVarDefined.ID, userVarDefined.Name, userVarDefined.Value)
            {
            }
        }
       
    }

}    // VideoOS.Common.Integration.Rule
