/*
 * Rewrites one composite alarm field in an update dictionary so that, where the values check out,
 * only the Guid key remains, converting a number or name into the matching configured Guid.
 * FlattenCompositeValues picks the first matching key combination and validates values against the
 * configured options. It then removes the redundant keys and, when the Guid key was absent, adds
 * it. If a value fails validation the dictionary is left as it was. Lookups use SingleOrDefault,
 * so configured numbers, names and ids must each be unique or a lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Alarms.Infrastructure.Entities;

namespace VideoOS.EventServer.Alarms.Infrastructure.Strategies
{
    public class UpdateAlarmCompositeValueFlatteningStrategy : IUpdateAlarmCompositeValueFlatteningStrategy
    {
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> AlarmCompositeValuesConfiguration { get; }
        private IUpdateCompositeKey UpdateCompositeKey { get; }

        public UpdateAlarmCompositeValueFlatteningStrategy(IReadOnlyDictionary<Guid, IAlarmCompositeValue> alarmCompositeValuesConfiguration, IUpdateCompositeKey updateCompositeKey)
        {
            AlarmCompositeValuesConfiguration = alarmCompositeValuesConfiguration;
            UpdateCompositeKey = updateCompositeKey;
        }

        /// <summary>
        /// True if any one of the three keys is present; it checks the key set passed in, not the
        /// one held by this instance.
        /// </summary>
        public bool HasUpdateCompositeKeys(Dictionary<string, string> updates, IUpdateCompositeKey updateCompositeKey)
        {
            return updates.ContainsKey(updateCompositeKey.GeneralKey) || 
                   updates.ContainsKey(updateCompositeKey.IntKey) ||
                   updates.ContainsKey(updateCompositeKey.NameKey);
        }

        /// <summary>
        /// Order matters: the all-three case is tested first, so each later two-key case knows the
        /// third key is absent, which lets the Add calls below assume the Guid key is missing. A
        /// dictionary with only the Guid key, or none of the keys, matches no case and is left
        /// unchanged.
        /// </summary>
        public void FlattenCompositeValues(Dictionary<string, string> updates)
        {
            if (HasAllCompositeUpdateKeys(updates))
            {
                HandleAllCompositeUpdateKeys(updates);
            }
            else if (HasNameKeyAndIntKey(updates))
            {
                HandleBothNameKeyAndIntKey(updates);
            }
            else if (HasOnlyNameKey(updates))
            {
                HandleOnlyNameKey(updates);
            }
            else if (HasOnlyIntKey(updates))
            {
                HandleOnlyIntKey(updates);
            }
            else if (HasGeneralKeyAndIntKey(updates))
            {
                HandleBothGeneralKeyAndIntKey(updates);
            }
            else if (HasGeneralKeyAndNameKey(updates))
            {
                HandleBothGeneralKeyAndNameKey(updates);
            }
        }

        /// <summary>
        /// The Guid and the number are each checked to exist in the configuration, but not to name
        /// the same entry, and the name is not checked at all. For example, the Guid of StateNew
        /// with StateInt 11 passes, and only the Guid is kept.
        /// </summary>
        private void HandleAllCompositeUpdateKeys(Dictionary<string, string> updates)
        {
            if (AreIntAndGeneralKeysValid(updates))
            {
                RemoveNameKeyAndIntKey(updates);
            }
        }

        /// <summary>
        /// The name value is ignored and the number alone decides the result, e.g. PriorityInt "3"
        /// with any PriorityName yields the Guid of the Low entry.
        /// </summary>
        private void HandleBothNameKeyAndIntKey(Dictionary<string, string> updates)
        {
            if (int.TryParse(
                updates
                .Single(u => u.Key == UpdateCompositeKey.IntKey)
                .Value, out int compositeKeyNumber))
            {
                var compositeKeyValue = AlarmCompositeValuesConfiguration
                    .Values
                    .SingleOrDefault(v => v.Number == compositeKeyNumber);

                if (compositeKeyValue != null)
                {
                    RemoveNameKeyAndIntKey(updates);
                    // Guid.ToString() writes the default hyphenated format; Add does not collide
                    // because this branch is reached only when the Guid key is absent.
                    updates.Add(UpdateCompositeKey.GeneralKey, compositeKeyValue.Id.ToString());
                }
            }
        }

        private void HandleBothGeneralKeyAndIntKey(Dictionary<string, string> updates)
        {
            if (AreIntAndGeneralKeysValid(updates))
            {
                RemoveIntKey(updates);
            }
        }

        private void HandleBothGeneralKeyAndNameKey(Dictionary<string, string> updates)
        {
            if (AreNameAndGeneralKeysValid(updates))
            {
                RemoveNameKey(updates);
            }
        }

        /// <summary>
        /// Single finds exactly one pair here because dictionary keys are unique and the key is
        /// known to be present.
        /// </summary>
        private void HandleOnlyNameKey(Dictionary<string, string> updates)
        {
            var nameKeyReceived = updates.Single(u => u.Key == UpdateCompositeKey.NameKey).Value;

            // Blank or whitespace names are skipped; other names match case-insensitively, so
            // "HIGH" finds High.
            if (!string.IsNullOrWhiteSpace(nameKeyReceived))
            {
                var compositeKeyValue = AlarmCompositeValuesConfiguration.Values
                    .SingleOrDefault(v => string.Equals(v.Name, nameKeyReceived , StringComparison.OrdinalIgnoreCase));

                if (compositeKeyValue != null)
                {
                   RemoveNameKey(updates);
                   updates.Add(UpdateCompositeKey.GeneralKey, compositeKeyValue.Id.ToString());
                }
            }        
        }

        /// <summary>
        /// A value that does not parse as an int, or parses to a number with no configured entry,
        /// leaves the int key in place.
        /// </summary>
        private void HandleOnlyIntKey(Dictionary<string, string> updates)
        {
            if (int.TryParse(
                updates
                .Single(u => u.Key == UpdateCompositeKey.IntKey)
                .Value, out int compositeKeyNumber))
            {
                var compositeKeyValue = AlarmCompositeValuesConfiguration.Values.SingleOrDefault(v => v.Number == compositeKeyNumber);

                if (compositeKeyValue != null)
                {
                    RemoveIntKey(updates);
                    updates.Add(UpdateCompositeKey.GeneralKey, compositeKeyValue.Id.ToString());
                }
            }
        }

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
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) &&
                   updates.ContainsKey(UpdateCompositeKey.NameKey) &&
                   updates.ContainsKey(UpdateCompositeKey.IntKey);
        }

        private bool HasNameKeyAndIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.IntKey) && 
                   updates.ContainsKey(UpdateCompositeKey.NameKey);
        }

        private bool HasGeneralKeyAndIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) &&
                   updates.ContainsKey(UpdateCompositeKey.IntKey);
        }

        private bool HasGeneralKeyAndNameKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.GeneralKey) &&
                   updates.ContainsKey(UpdateCompositeKey.NameKey);
        }

        /// <summary>
        /// Only-name and only-int require the other two keys to be absent. The two-key checks do
        /// not, but they are reached only after the all-three case has failed.
        /// </summary>
        private bool HasOnlyNameKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.NameKey) &&
                  !updates.ContainsKey(UpdateCompositeKey.IntKey) &&
                  !updates.ContainsKey(UpdateCompositeKey.GeneralKey);
        }

        private bool HasOnlyIntKey(Dictionary<string, string> updates)
        {
            return updates.ContainsKey(UpdateCompositeKey.IntKey) &&
                  !updates.ContainsKey(UpdateCompositeKey.NameKey) &&
                  !updates.ContainsKey(UpdateCompositeKey.GeneralKey);
        }

        private bool IsGeneralKeyValid(Dictionary<string, string> updates)
        {
            var generalKeyValue = updates
                .Single(u => u.Key == UpdateCompositeKey.GeneralKey)
                .Value;

            // The Guid must parse and equal the Id of a configured entry.
            return Guid.TryParse(
                    generalKeyValue, out Guid result) &&
                   AlarmCompositeValuesConfiguration
                    .Values
                    .SingleOrDefault(v => v.Id == result) != null;
       }

        private bool IsIntKeyValid(Dictionary<string, string> updates)
        {
            var intKeyValue = updates
                .Single(u => u.Key == UpdateCompositeKey.IntKey)
                .Value;
            // int.TryParse fails on empty, non-numeric or out-of-range text, which makes the key
            // invalid.
            var result = int.TryParse(intKeyValue, out int number);

            return result &&
                   AlarmCompositeValuesConfiguration
                       .Values
                       .SingleOrDefault(v => v.Number == number) != null;
        }

        private bool IsNameKeyValid(Dictionary<string, string> updates)
        {
            var nameKeyValue = updates
                .Single(u => u.Key == UpdateCompositeKey.NameKey)
                .Value;
            
            // Unlike the only-name path, there is no whitespace check here; a blank name simply
            // finds no entry.
            return AlarmCompositeValuesConfiguration
                      .Values
                      .SingleOrDefault(v => string.Equals(v.Name, nameKeyValue, StringComparison.OrdinalIgnoreCase)) != 
                  null;
        }

        /// <summary>
        /// Short-circuits, so the Guid is checked only when the number is valid.
        /// </summary>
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
