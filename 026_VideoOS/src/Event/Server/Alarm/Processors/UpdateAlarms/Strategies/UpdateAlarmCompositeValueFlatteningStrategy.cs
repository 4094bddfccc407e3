/*
 * Reduces the up to three forms a composite alarm value can take in an update dictionary, a Guid
 * string, a number or a name, to one entry, editing the dictionary in place against a Guid-keyed
 * table of allowed values. Callers test HasUpdateCompositeKeys and then call
 * FlattenCompositeValues, which picks at most one case from the keys present, in a fixed order. A
 * number or name alone is replaced by the Guid key; beside a valid Guid key, the other keys are
 * dropped if they pass that case's checks. A failed check leaves the dictionary unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Strategies
{
    internal class UpdateAlarmCompositeValueFlatteningStrategy : IUpdateAlarmCompositeValueFlatteningStrategy
    {
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> AlarmCompositeValuesConfiguration { get; }

        private IUpdateCompositeKey UpdateCompositeKey { get; }

        public UpdateAlarmCompositeValueFlatteningStrategy(IReadOnlyDictionary<Guid, IAlarmCompositeValue> alarmCompositeValuesConfiguration, IUpdateCompositeKey updateCompositeKey)
        {
            AlarmCompositeValuesConfiguration = alarmCompositeValuesConfiguration;
            UpdateCompositeKey = updateCompositeKey;
        }

        /// <summary>
        /// Uses the key set passed in rather than the stored one; the handlers pass the same key
        /// set they built this strategy with. updates must not be null, which the handlers' base
        /// CanHandle ensures.
        /// </summary>
        public bool HasUpdateCompositeKeys(Dictionary<string, string> updates, IUpdateCompositeKey updateCompositeKey)
        {
            return updates.ContainsKey(updateCompositeKey.GeneralKey) || updates.ContainsKey(updateCompositeKey.IntKey) || updates.ContainsKey(updateCompositeKey.NameKey);
        }

        /// <summary>
        /// Order matters: the all-three case must come first because the pairwise tests below would
        /// also match it, and once it has returned, the number-and-name case knows the Guid key is
        /// absent, so its Add cannot collide. A dictionary holding only the Guid key matches no
        /// case and is left as it is.
        /// </summary>
        public void FlattenCompositeValues(Dictionary<string, string> updates)
        {
            var hasAllCompositeUpdateKeys = HasAllCompositeUpdateKeys(updates);
            if (hasAllCompositeUpdateKeys)
            {
                HandleAllCompositeUpdateKeys(updates);
                return;
            }

            var hasNameKeyAndIntKey = HasNameKeyAndIntKey(updates);
            if (hasNameKeyAndIntKey)
            {
                HandleBothNameKeyAndIntKey(updates);
                return;
            }

            var hasOnlyNameKey = HasOnlyNameKey(updates);
            if (hasOnlyNameKey)
            {
                HandleOnlyNameKey(updates);
                return;
            }

            var hasOnlyIntKey = HasOnlyIntKey(updates);
            if (hasOnlyIntKey)
            {
                HandleOnlyIntKey(updates);
                return;
            }
            
            var hasGeneralKeyAndIntKey = HasGeneralKeyAndIntKey(updates);
            if (hasGeneralKeyAndIntKey)
            {
                HandleBothGeneralKeyAndIntKey(updates);
                return;
            }
            
            bool hasGeneralKeyAndNameKey = HasGeneralKeyAndNameKey(updates);
            if (hasGeneralKeyAndNameKey)
            {
                HandleBothGeneralKeyAndNameKey(updates);
            }
        }

        /// <summary>
        /// Keeps the Guid entry and drops the number and name entries once the number and the Guid
        /// each parse and are found in the table; otherwise all three stay.
        /// </summary>
        private void HandleAllCompositeUpdateKeys(Dictionary<string, string> updates)
        {
            if (AreIntAndGeneralKeysValid(updates))
            {
                RemoveNameKeyAndIntKey(updates);
            }
        }

        /// <summary>
        /// Reached only without the Guid key; the number decides the result and the name value is
        /// dropped unread, e.g. PriorityInt=1 with PriorityName=High becomes Priority set to
        /// Constants.PriorityHigh as a string.
        /// </summary>
        private void HandleBothNameKeyAndIntKey(Dictionary<string, string> updates)
        {
            // The presence check just made is what lets this Single lookup find the entry; a value
            // that is not an integer leaves updates unchanged.
            var intKey = updates.Single(u => u.Key == UpdateCompositeKey.IntKey);

            if (int.TryParse(intKey.Value, out var compositeKeyNumber))
            {
                // SingleOrDefault would throw on two entries with the same Number; the shown
                // tables keep numbers distinct, so it yields the one match or null.
                var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => v.Number == compositeKeyNumber);
                if (alarmCompositeValue != null)
                {
                    RemoveNameKeyAndIntKey(updates);
                    updates.Add(UpdateCompositeKey.GeneralKey, alarmCompositeValue.Id.ToString());
                }
            }
        }

        /// <summary>
        /// Reached only without the name key: a valid number beside a valid Guid is removed as
        /// redundant.
        /// </summary>
        private void HandleBothGeneralKeyAndIntKey(Dictionary<string, string> updates)
        {
            if (AreIntAndGeneralKeysValid(updates))
            {
                RemoveIntKey(updates);
            }
        }

        /// <summary>
        /// Same as the Guid-and-number case, but for the name key.
        /// </summary>
        private void HandleBothGeneralKeyAndNameKey(Dictionary<string, string> updates)
        {
            if (AreNameAndGeneralKeysValid(updates))
            {
                RemoveNameKey(updates);
            }
        }

        /// <summary>
        /// Only the name is present; blank or whitespace names are skipped, and matching ignores
        /// case, so "high" resolves to the High entry and is replaced by the Guid key.
        /// </summary>
        private void HandleOnlyNameKey(Dictionary<string, string> updates)
        {
            var nameKey = updates.Single(u => u.Key == UpdateCompositeKey.NameKey);
            var nameKeyReceived = nameKey.Value;
            if (!string.IsNullOrWhiteSpace(nameKeyReceived))
            {
                var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => string.Equals(v.Name, nameKeyReceived, StringComparison.OrdinalIgnoreCase));
                if (alarmCompositeValue != null)
                {
                    RemoveNameKey(updates);
                    updates.Add(UpdateCompositeKey.GeneralKey, alarmCompositeValue.Id.ToString());
                }
            }
        }

        /// <summary>
        /// Only the number is present, e.g. StateInt=11 becomes State with Constants.StateClosed as
        /// a string; a number not in the table, or non-numeric text, leaves updates unchanged.
        /// </summary>
        private void HandleOnlyIntKey(Dictionary<string, string> updates)
        {
            var intKey = updates.Single(u => u.Key == UpdateCompositeKey.IntKey);

            if (int.TryParse(intKey.Value, out var compositeKeyNumber))
            {
                var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => v.Number == compositeKeyNumber);
                if (alarmCompositeValue != null)
                {
                    RemoveIntKey(updates);                    
                    updates.Add(UpdateCompositeKey.GeneralKey, alarmCompositeValue.Id.ToString());
                }
            }
        }

        /// <summary>
        /// Dictionary.Remove returns false for a missing key rather than throwing, so these helpers
        /// tolerate absent keys.
        /// </summary>
        private void RemoveNameKeyAndIntKey(Dictionary<string, string> updates)
        {
            updates.Remove(UpdateCompositeKey.NameKey);
            updates.Remove(UpdateCompositeKey.IntKey);
        }

        private void RemoveNameKey(Dictionary<string, string> updates)
        {
            updates.Remove(UpdateCompositeKey.NameKey);
        }

        private void RemoveIntKey(Dictionary<string, string> updates)
        {
            updates.Remove(UpdateCompositeKey.IntKey);
        }

        private bool HasAllCompositeUpdateKeys(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) && updates.ContainsKey(UpdateCompositeKey.NameKey) &&
                   updates.ContainsKey(UpdateCompositeKey.IntKey);
        }

        private bool HasNameKeyAndIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.IntKey) && updates.ContainsKey(UpdateCompositeKey.NameKey);
        }
        
        private bool HasGeneralKeyAndIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) && updates.ContainsKey(UpdateCompositeKey.IntKey);
        }
        
        private bool HasGeneralKeyAndNameKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) && updates.ContainsKey(UpdateCompositeKey.NameKey);
        }

        private bool HasOnlyNameKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.NameKey) && !updates.ContainsKey(UpdateCompositeKey.IntKey) && !updates.ContainsKey(UpdateCompositeKey.GeneralKey);
        }

        private bool HasOnlyIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.IntKey) && !updates.ContainsKey(UpdateCompositeKey.NameKey) && !updates.ContainsKey(UpdateCompositeKey.GeneralKey);
        }

        /// <summary>
        /// True only if the Guid key's value parses as a Guid and equals some table entry's Id; a
        /// parse failure returns false.
        /// </summary>
        private bool IsGeneralKeyValid(Dictionary<string, string> updates)
        {
            var generalKey = updates.Single(u => u.Key == UpdateCompositeKey.GeneralKey);

            if (Guid.TryParse(generalKey.Value, out var generalKeyValue))
            {
                var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => v.Id == generalKeyValue);

                return alarmCompositeValue != null;
            }

            return false;
        }

        private bool IsIntKeyValid(Dictionary<string, string> updates)
        {
            var intKey = updates.Single(u => u.Key == UpdateCompositeKey.IntKey);

            if (int.TryParse(intKey.Value, out var intKeyValue))
            {
                var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => v.Number == intKeyValue);

                return alarmCompositeValue != null;
            }

            return false;
        }

        /// <summary>
        /// No whitespace check is made here; a blank or null name simply equals no table name and
        /// yields false.
        /// </summary>
        private bool IsNameKeyValid(Dictionary<string, string> updates)
        {
            var nameKey = updates.Single(u => u.Key == UpdateCompositeKey.NameKey);
            var nameKeyValue = nameKey.Value;
            var alarmCompositeValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => string.Equals(v.Name, nameKeyValue, StringComparison.OrdinalIgnoreCase));

            return alarmCompositeValue != null;
        }

        private bool AreIntAndGeneralKeysValid(Dictionary<string, string> updates)
        {
            return IsIntKeyValid(updates) && IsGeneralKeyValid(updates);
        }

        private bool AreNameAndGeneralKeysValid(Dictionary<string, string> updates)
        {
            return IsNameKeyValid(updates) && IsGeneralKeyValid(updates);
        }
    }
}
