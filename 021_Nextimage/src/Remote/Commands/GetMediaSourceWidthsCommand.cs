namespace Nextimage.Remote.Commands
{
    using System.Linq;
    using IxnoRel.Primitives;
    using IxnoRel.Settings.Group;

    /// <summary>
    /// Get the medias widths for each media source with names specified, by the
    /// BidirMediaSourceNamesCommand, using the key-value pair. A '-' represents an empty media.
    /// </summary>
    public class GetMediaSourceWidthsCommand : RemoteListCommand
    {
        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Gets or sets the preferences settings.
        /// </summary>
        /// <value>The preferences settings.</value>
        public PreferencesSettings PreferencesSettings { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetMediaSourceWidthsCommand"/> class.
        /// </summary>
        public GetMediaSourceWidthsCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Widths are stored in millimetres and converted to the user's units, with that unit's
            // number of decimal places, for example "914.40 mm".
            Result = PrinterSettings.BidirMediaSourcesWidth.Select(x => GalretiaUnits.Convert(x, unitType.mm, PreferencesSettings.Units.Value, 100)).Select(x => x.ToString("F" + Galretia.SetupPanel.UnitDefines.DecimalPlaces(PreferencesSettings.Units.Value)) + " " + PreferencesSettings.Units.ValueLocalized).ToList();
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;
        }
    }
}
