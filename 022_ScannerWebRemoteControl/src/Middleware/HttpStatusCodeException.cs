/*
 * Carries an HTTP status code and content type that HttpStatusCodeExceptionMiddleware turns into
 * the response, with Message as the body.
 */
using System;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace ScannerWebRemoteControl.Middleware
{
    public class HttpStatusCodeException : Exception
    {
        public int StatusCode { get; set; }
        public string ContentType { get; set; } = @"text/plain";
        public HttpStatusCodeException(int statusCode)
        {
            this.StatusCode = statusCode;
        }
        public HttpStatusCodeException(int statusCode, string message) : base(message)
        {
            this.StatusCode = statusCode;
        }
        /// <summary>
        /// The body is inner.ToString(), which includes the inner exception's type and stack trace.
        /// </summary>
        public HttpStatusCodeException(int statusCode, Exception inner) : this(statusCode, inner.ToString())
        {
        }
        /// <summary>
        /// JSON errors switch the content type from text/plain.
        /// </summary>
        public HttpStatusCodeException(int statusCode, JObject errorObject) : this(statusCode, errorObject.ToString())
        {
            ContentType = @"application/json";
        }
    }
}
