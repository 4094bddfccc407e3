/*
 * Carries either a value or errors, built through implicit conversions from TValue, Error or
 * List<Error>; IsError tells which case holds, and Value is default on the error side.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.DataCollector.Service.Common.ResultResponse
{
    public readonly record struct Result<TValue> : IResult, IEquatable<Result<TValue>>
    {
        private readonly List<Error>? _errors;

        public bool IsError { get; }

        public TValue Value { get; }

        /// <summary>
        /// On success this returns a new one-item placeholder list instead of null, so callers need
        /// no null check; changes to that list are lost, since each read builds a fresh one.
        /// </summary>
        public List<Error> Errors => IsError
            ? _errors!
            : new List<Error> { Error.Failure("No errors was set") };

        public static Result<TValue> From(List<Error> errors) => errors;

        internal Result(TValue value)
        {
            _errors = null;
            Value = value;
            IsError = false;
        }

        private Result(Error error)
        {
            _errors = new() { error };
            Value = default!;
            IsError = true;
        }

        private Result(List<Error> errors)
        {
            _errors = errors;
            Value = default!;
            IsError = true;
        }

        public static implicit operator Result<TValue>(TValue value) => new(value);

        public static implicit operator Result<TValue>(Error error) => new(error);

        public static implicit operator Result<TValue>(List<Error> errors) => new(errors);
    }
}
