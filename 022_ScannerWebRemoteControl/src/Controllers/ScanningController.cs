/*
 * Reports scanning state by building an Event pipe command and executing it with DoExecute. The
 * Result comes back with 200 for Ok, scanning-started, scanning-finished and connection-lost
 * statuses, and with 400 for every other status.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Controllers
{
    [Route("v1/[controller]")]
    public class ScanningController : Controller
    {
        private PipeCommandFactory factory;

        public ScanningController(PipeCommandFactory factory)
        {
            this.factory = factory;
        }

        [HttpGet]
        public IActionResult GetIsScanning()
        {
            var cmd = factory.CreateCommand(CommandType.Event, "");
            cmd.DoExecute();

            switch (cmd.CommandStatus)
            {
                case PipeCommandStatusType.Ok:
                case PipeCommandStatusType.ScanningFinished:
                case PipeCommandStatusType.ScanningStarted:
                case PipeCommandStatusType.ConnectionLost:
                    return Ok(cmd.Result);
            }

            return BadRequest(cmd.Result);
        }
    }
}
