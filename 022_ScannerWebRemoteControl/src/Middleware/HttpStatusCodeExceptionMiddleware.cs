/*
 * Catches HttpStatusCodeException thrown by any later component and writes its status code,
 * content type and message as the response. Other exceptions pass through untouched.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace ScannerWebRemoteControl.Middleware
{
    public class HttpStatusCodeExceptionMiddleware
    {
        private readonly RequestDelegate _next;

        public HttpStatusCodeExceptionMiddleware(RequestDelegate next)
        {
            _next = next ?? throw new HttpStatusCodeException(StatusCodes.Status400BadRequest, new ArgumentNullException(nameof(next)));
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await _next(context);
            }
            catch (HttpStatusCodeException e)
            {
                // Once headers are sent the status can no longer change, so the exception is
                // rethrown.
                if (context.Response.HasStarted)
                {
                    Console.WriteLine("The response has already started, the http status code middleware will not be executed.");
                    throw;
                }

                // Clearing first drops headers and buffered output already set by later
                // components.
                context.Response.Clear();
                context.Response.StatusCode = e.StatusCode;
                context.Response.ContentType = e.ContentType;

                await context.Response.WriteAsync(e.Message);
                return;
            }
        }
    }
}
