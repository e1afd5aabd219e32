/*
 * Answers remote queries about scan resolution. The list command offers the scanner's fixed
 * resolutions capped at its maximum horizontal resolution, and the value command reports the
 * resolution currently set.
 */
using System.Globalization;
using System.Linq;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine.Interfaces;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class GetResolutionListCommand : RemoteListCommand
    {
        #region Public Properties

        public IScannerPropertyInterface ScannerPropertyInterface { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetResolutionListCommand( CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Keeps only values up to ResolutionMaxX and formats them with the invariant culture,
            // so the text does not depend on the machine's locale. For example, fixed values 100,
            // 200, 600 and 1200 with a maximum of 600 give "100", "200" and "600".
            Result =
                ScannerPropertyInterface.FixedResolutions.Where(x => x <= ScannerPropertyInterface.ResolutionMaxX)
                                        .Select(x => (x.ToString(CultureInfo.InvariantCulture)))
                                        .ToList();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }

    public class GetResolutionCommand : RemoteCommand
    {
        #region Public Properties

        public ScannerSettings ScannerSettings { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GetResolutionCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            // Uses plain ToString, without the invariant culture the list uses.
            // SetResolutionCommand parses the number it receives with int.Parse.
            Result = ScannerSettings.Resolution.Value.ToString();
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
