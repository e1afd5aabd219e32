/*
 * Adds HttpStatusCodeExceptionMiddleware to the pipeline. It can catch only exceptions thrown by
 * components registered after this call.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Builder;
using ScannerWebRemoteControl.Middleware;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class IApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseHttpStatusCodeExceptionMiddleware(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<HttpStatusCodeExceptionMiddleware>();
        }
    }
}
