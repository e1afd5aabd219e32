/*
 * Sends the stored media settings to the scanner as a chain of pipe commands and tells the page
 * which screen to show next. SetMediaSource reads the current Settings row and sends the CLC mode,
 * then the input roll. It then either asks for the automatically detected media and saves it, or
 * sends the stored media and checks whether a new CLC profile is needed. A scanning-started,
 * scanning-finished or connection-lost status ends the chain early and returns the command's
 * Result. Any other non-Ok status falls through to the next step.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Controllers
{
    [Produces("application/json")]
    [Route("v1/[controller]")]
    public class MediaSourceController : Controller
    {
        private readonly PipeCommandFactory factory;

        private readonly SettingsContext db;

        public MediaSourceController(PipeCommandFactory factory, SettingsContext db)
        {
            this.factory = factory;
            this.db = db;
        }

        [HttpPost]
        public IActionResult SetMediaSource(bool isMediaAuto)
        {
            var settings = db.CurrentSettings();
            var nextPage = PageNames.CopyApp;

            // settings.CLC is sent as bool.ToString text, so the pipe receives "True" or "False".
            var cmd = factory.CreateAndExecuteCommand(CommandType.SetInputOutputCLCMode, settings.CLC.ToString(), settings);
            switch (cmd.CommandStatus)
            {
                case PipeCommandStatusType.ScanningFinished:
                case PipeCommandStatusType.ScanningStarted:
                case PipeCommandStatusType.ConnectionLost:
                    return Ok(cmd.Result);
            }

            cmd = factory.CreateAndExecuteCommand(CommandType.SetInputRoll, settings.MediaSource, settings);
            switch (cmd.CommandStatus)
            {
                case PipeCommandStatusType.ScanningFinished:
                case PipeCommandStatusType.ScanningStarted:
                case PipeCommandStatusType.ConnectionLost:
                    return Ok(cmd.Result);
            }

            if (isMediaAuto)
            {
                // The detected media replaces the stored Media value and is saved immediately, so
                // it persists in the Settings row.
                cmd = factory.CreateAndExecuteCommand(CommandType.GetInputAutoMedia, "", settings);
                switch (cmd.CommandStatus)
                {
                    case PipeCommandStatusType.Ok:
                        settings.Media = cmd.Result;
                        db.SaveChanges();
                        break;
                    case PipeCommandStatusType.ScanningFinished:
                    case PipeCommandStatusType.ScanningStarted:
                    case PipeCommandStatusType.ConnectionLost:
                        return Ok(cmd.Result);
                }
            }
            else
            {
                cmd = factory.CreateAndExecuteCommand(CommandType.SetInputMedia, settings.Media, settings);
                switch (cmd.CommandStatus)
                {
                    case PipeCommandStatusType.Ok:
                        if (IsNewClcProfileNeeded(cmd.Result))
                        {
                            nextPage = PageNames.ClcWizard;
                        }
                        break;
                    case PipeCommandStatusType.ScanningFinished:
                    case PipeCommandStatusType.ScanningStarted:
                    case PipeCommandStatusType.ConnectionLost:
                        return BadRequest(cmd.Result);
                }
            }

            // Reaching here returns a page name: CopyApp by default, or ClcWizard only when the
            // SetInputMedia reply asked for a new profile.
            return Ok(nextPage);
        }

        internal bool IsNewClcProfileNeeded(string cmdResult)
        {
            var settings = db.CurrentSettings();

            if (!settings.BiDirCom || !settings.CLC)
                return false;

            // The flag is the text after the first comma, so "x,True" yields "True". With no
            // comma, IndexOf gives -1 and the whole result is parsed.
            var isNewClcProfileNeededText = cmdResult.Substring(cmdResult.IndexOf(',') + 1);
            // Parsing is case-insensitive, and a value that cannot be parsed leaves the out
            // variable false.
            bool.TryParse(isNewClcProfileNeededText, out bool isNewClcProfileNeeded);

            return isNewClcProfileNeeded;
        }
    }
}
