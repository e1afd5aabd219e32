using System.Collections.Generic;
using System.Linq;
using IxnoRel.Features.PaperSeries;
using Galretia.SetupPanel;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Get list of Input sizes.
    /// </summary>
    public class GetInputSizeListCommand : RemoteListCommand
    {
        /// <summary>
        /// Gets or sets the paper series.
        /// </summary>
        public PaperSeries PaperSeries { get; set; }
  
        /// <summary>
        /// Initializes a new instance of the <see cref="GetInputSizeListCommand"/> class.
        /// </summary>
        public GetInputSizeListCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // The localized "Auto" entry always comes first, so the list matches what
            // SetInputSizeCommand accepts. The named sizes of the paper series follow it.
            var sizeNames = new List<string>(){Galretia.SetupPanel.Properties.Resources.Auto};

            // Sizes are listed by name only, in the order of the series.
            sizeNames.AddRange(PaperSeries.ValidSizeFormats.Select(x => x.Name).ToList());
            Result = sizeNames;
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
