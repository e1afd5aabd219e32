/*
 * Exposes the scanner's button list and button clicks over HTTP. Each request runs pipe commands
 * through the injected factory, and the command's IsOk flag picks a 200 or 400 response carrying
 * its Result.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Controllers
{
    [Route("v1/[controller]")]
    public class ButtonsController : Controller
    {
        private readonly PipeCommandFactory factory;

        public ButtonsController(PipeCommandFactory factory)
        {
            this.factory = factory;
        }

        [HttpGet]
        public IActionResult GetButtons()
        {
            PipeCommand cmd = factory.CreateAndExecuteCommand(CommandType.GetButtonList, "");

            return cmd.IsOk ? Ok(cmd.Result) : BadRequest(cmd.Result);
        }

        [HttpPost]
        public IActionResult PostButtonClick(string buttonId)
        {
            // A failed click returns at once, so the menu status query below runs only after a
            // click whose command reports IsOk.
            var cmd = factory.CreateAndExecuteCommand(CommandType.ClickButton, buttonId);
            if (!cmd.IsOk)
            {
                return BadRequest(cmd.Result);
            }

            var statusCmd = factory.CreateAndExecuteCommand(CommandType.GetMenuStatus, "");

            return statusCmd.IsOk ? Ok(statusCmd.Result) : BadRequest(statusCmd.Result);
        }
    }
}
