using Microsoft.AspNetCore.Mvc;
using INextimage.Status;
using INextimage.Pipes;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Controllers
{
    [Route("v1/[controller]/[action]")]
    public class RemoteStatusController : Controller
    {
        private readonly PipeCommandFactory factory;
        public RemoteStatusController(PipeCommandFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>
        /// A null text throws here.
        /// </summary>
        private static string Sanitize(string text)
        {
            // Replace single quotes in text strings with grave accent characters.
            return text.Replace("'", "`");
        }
        /// <summary>
        /// Single quotes are swapped for grave accents in the serialized JSON.
        /// </summary>
        public static string Serialize<T>(T data)
        {
            return Sanitize(SerializeHelper.Serialize(data));
        }

        public static string GetRemoteStatusRoute
        {
            get
            {
                return @"/v1/RemoteStatus/GetRemoteStatus";
            }
        }
        /// <summary>
        /// Returns the station status as a JSON string with single quotes replaced by grave
        /// accents.
        /// </summary>
        [HttpGet]
        public IActionResult GetRemoteStatus()
        {
            // Receive the current remote scanner status
            RemoteStatus status = RemoteStatusHelper.Receive(factory);
            // Serialize the status object to JSON.
            string json = Serialize(status);
            // Response the JSON to the caller.
            return Ok(json);
        }
    }
}
