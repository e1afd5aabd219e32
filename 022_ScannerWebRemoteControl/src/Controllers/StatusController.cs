/*
 * Returns the Result of a GetScanValueByMenuId pipe command with status 200 whatever the command's
 * status, so callers must read the body to tell success from failure.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Controllers
{
    [Route("v1/[controller]")]
    public class StatusController : Controller
    {
        private readonly PipeCommandFactory factory;

        public StatusController(PipeCommandFactory factory)
        {
            this.factory = factory;
        }

        [HttpGet]
        public IActionResult GetStatus()
        {
            var cmd = factory.CreateAndExecuteCommand(CommandType.GetScanValueByMenuId, "");
            return Ok(cmd.Result);
        }
    }
}
