/*
 * Validation attribute for DateTime filters. A missing filter passes, every value of a
 * FiltersBy<DateTime> must pass DateTimeValidationAttribute, and any other type fails. The error
 * text comes from that same validator.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.Validators;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public class FiltersByDateTimeValidatorAttribute : ValidationAttribute {
        readonly DateTimeValidationAttribute _dateTimeValidator = new DateTimeValidationAttribute();

        public override bool IsValid(object value) {
            if (value == null)
                return true;

            if (value is FiltersBy<System.DateTime> filters)
                return filters.All(filter => _dateTimeValidator.IsValid(filter.Value));
            
            return false;
        }

        public override string FormatErrorMessage(string name) {
            return _dateTimeValidator.FormatErrorMessage(name);
        }
    }
}
