using IxnoRel.StateMachine;

namespace Nextimage.Remote.Commands
{
    using IxnoRel.Features.PaperSeries;
    using IxnoRel.Primitives;
    using IxnoRel.Settings.Group;

    /// <summary>
    /// Get the current Input size.
    /// </summary>
    public class GetInputSizeCommand : RemoteCommand
    {
        /// <summary>Gets or sets holds the paper settings used by the Input frame.</summary>
        /// <value>The preferences settings.</value>
        public PreferencesSettings PreferencesSettings { get; set; }

        /// <summary>
        /// Gets or sets the scan operations.
        /// </summary>
        public GalretiaScanOperations ScanOperations { get; set; }

        /// <summary>
        /// Gets or sets the paper series.
        /// </summary>
        public PaperSeries PaperSeries { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetInputSizeCommand"/> class.
        /// </summary>
        public GetInputSizeCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Only these four size methods are handled. For any other method Result stays
            // unchanged while the status is still Ok.
            switch (ScanOperations.OriginalSettingsScan.SizeMethod.Value)
            {
                case SizeMethodType.AUTOSIZE:
                    // The automatic modes are returned as localized texts, the same strings the
                    // setup panel shows.
                    Result = Galretia.SetupPanel.Properties.Resources.Auto;
                    break;
                case SizeMethodType.AUTOLENGTH:
                    Result = Galretia.SetupPanel.Properties.Resources.AutoLength;
                    break;
                case SizeMethodType.AUTOWIDTH:
                    Result = Galretia.SetupPanel.Properties.Resources.AutoWidth;
                    break;
                case SizeMethodType.FIXEDSIZE:
                    Result = GetFixedInputSize();
                    break;
            }

            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }

        /// <summary>
        /// For a fixed size, returns the name of the paper format whose size is within the allowed
        /// deviation of the scanner's width and length.
        /// </summary>
        internal string GetFixedInputSize()
        {
            var width = ScanOperations.SizePolicyScan.Setup.OriginalSettings.Width.Value;
            var length = ScanOperations.SizePolicyScan.Setup.OriginalSettings.Length.Value;
            var inputSizeFormat = PaperSeries.FindSizeFormat(width, length, PreferencesSettings.PaperSizeMaxDeviation.Value);
            // If no standard format is close enough, the raw size is returned as text in the
            // user's units.
            if (inputSizeFormat == null)
            {
                return Galretia.SetupPanel.Helpers.SizeString(width, length, PreferencesSettings.Units.Value);
            }

            return inputSizeFormat.Name;
        }
    }
}
