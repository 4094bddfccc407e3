/*
 * Builds ASP.NET Core JSON error responses whose HTTP status matches the given code. Public
 * GetJson overloads wrap one or more error texts, with an optional text id and optional
 * parameters, into ErrorDetails arrays. They pass these to two private GetJson methods, which call
 * GetError and serialize either { error } or { error, parameters } with the serializerOptions from
 * ResultBuilder.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace VideoOS.GatewayService.JsonResultBuilders;

public class ErrorResult : ResultBuilder
{
    /// <summary>
    /// One error message with an optional id; the one-argument constructor leaves errorTextId null.
    /// </summary>
    public struct ErrorDetails
    {
        public string errorText;
        public string errorTextId;

        public ErrorDetails(string errorText)
        {
            errorTextId = null;
            this.errorText = errorText;
        }

        public ErrorDetails(string errorText, string errorTextId)
        {
            this.errorText = errorText;
            this.errorTextId = errorTextId;
        }
    }

    public static JsonResult GetJson(HttpStatusCode httpStatusCode, string errorText)
    {
        return GetJson(httpStatusCode, new ErrorDetails[] { new ErrorDetails(errorText) });
    }

    public static JsonResult GetJson(HttpStatusCode httpStatusCode, string errorText, string errorTextId)
    {
        return GetJson(httpStatusCode, new ErrorDetails[] { new ErrorDetails(errorText, errorTextId) });
    }

    public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string errorText, T parameters)
    {
        return GetJson(httpStatusCode, new ErrorDetails[] { new ErrorDetails(errorText) }, parameters);
    }

    public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string errorText, string errorTextId, T parameters)
    {
        return GetJson(httpStatusCode, new ErrorDetails[] { new ErrorDetails(errorText, errorTextId) }, parameters);
    }

    /// <summary>
    /// Each string becomes one ErrorDetails without an id, in the same order, so an empty array
    /// yields an error with an empty details list.
    /// </summary>
    public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string[] errorsTexts, T parameters)
    {
        var errors = errorsTexts.Select(
            errorText =>
            {
                return new ErrorDetails(errorText);
            }).ToArray();

        return GetJson(httpStatusCode, errors, parameters);
    }

    private struct Error
    {
        public int HttpCode;
        public List<object> Details;
    }

    private static JsonResult GetJson(HttpStatusCode httpStatusCode, ErrorDetails[] errors)
    {
        var error = GetError(httpStatusCode, errors);
        // The response status is set from error.HttpCode, the same integer that goes into the
        // body, so the two always agree.
        var jsonResult = new JsonResult(new { error }, serializerOptions) { StatusCode = error.HttpCode };
        return jsonResult;
    }

    private static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, ErrorDetails[] errors, T parameters)
    {
        var error = GetError(httpStatusCode, errors);
        var jsonResult = new JsonResult(new { error, parameters }, serializerOptions) { StatusCode = error.HttpCode };
        return jsonResult;
    }

    private static Error GetError(HttpStatusCode httpStatusCode, ErrorDetails[] errors)
    {
        var result = new List<object>();
        foreach (var errorText in errors)
        {
            // An id that is null or empty is left out of the entry, so ("Not found", "") yields an
            // entry with only errorText = "Not found".
            if (string.IsNullOrEmpty(errorText.errorTextId))
            {
                result.Add(new { errorText = errorText.errorText });
            }
            else
            {
                result.Add(new { errorText = errorText.errorText, errorTextId = errorText.errorTextId });
            }
        }
        // The enum is cast to its numeric value, for example HttpStatusCode.NotFound becomes 404.
        return new Error() { HttpCode = (int)httpStatusCode, Details = result };
    }
}
