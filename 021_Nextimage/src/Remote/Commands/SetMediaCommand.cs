namespace Nextimage.Remote.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine.ColorManagement;
    using static IxnoRel.Settings.TaskTab;
    using IxnoRel.TaskEngine.Interfaces;

    /// <summary>
    /// Set the current paper source for the Printer.
    /// </summary>
    public class SetMediaCommand : RemoteCommand
    {
        /// <summary>
        /// Gets or sets a reference to the ColorManagement object.
        /// </summary>
        public GalretiaColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Gets or sets holds the printer settings used by the Print frame.
        /// </summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Gets or sets the printer properties.
        /// </summary>
        public IPrinterPropertyInterface PrinterProperties
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the DestinationSettings object that holds the task information related to the Task and Color Management.
        /// </summary>
        public DestinationSettings DestinationSettings { get; set; }

        /// <summary>
        /// Gets or sets the main form.
        /// </summary>
        public NextimageForm MainForm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMediaCommand"/> class.
        /// </summary>
        public SetMediaCommand(INextimage.Pipes.CommandType type)
            : base(type)
        {
        }

        /// <summary>
        /// Execute the operation.
        /// </summary>
        public override void Execute()
        {
            // Ok is set first, and only an unexpected profile state downgrades it.
            CommandStatus = INextimage.Pipes.PipeCommandStatusType.Ok;

            MainForm.SetMode(Visible.Copy);

            // Result is read back from the setting, so it holds the media the setting actually
            // took, which may differ from Data.
            PrinterSettings.MediaName.ValueLocalized = Data;
            Result = PrinterSettings.MediaName.ValueLocalized;

            // If no colour profile is needed, Result is the media name alone. Otherwise ",True" or
            // ",False" is appended.
            if (!IsCLCProfileNeeded(Result))
            {
                return;
            }
  
            var state = ColorManagement.Clc.GetProfileState(Result);
            switch (state)
            {
                case GalretiaColorManagementBase.ProfileStateType.NonExisting:
                    {
                        // ",True" means a profile has to be created for this media, for example
                        // "Glossy,True".
                        Result += "," + bool.TrueString;
                    } break;
                // A profile that exists in any form, predefined or the user's, reports ",False",
                // meaning nothing needs to be created.
                case GalretiaColorManagementBase.ProfileStateType.Predefined:
                case GalretiaColorManagementBase.ProfileStateType.PredefinedAndUser:
                case GalretiaColorManagementBase.ProfileStateType.User:
                    {
                        Result += "," + bool.FalseString;
                    } break;
                default:
                    {
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, string.Format("Invalid profile state ({0})", state));
                        CommandStatus = INextimage.Pipes.PipeCommandStatusType.InternalStatusError;
                    } break;
            }
        }

        /// <summary>
        /// True only for a colour printer, with two-way communication up, not in native colour
        /// mode, whose media has no valid profile.
        /// </summary>
        internal bool IsCLCProfileNeeded(string mediaName)
        {
            if (!PrinterProperties.IsColorPrinter)
            {
                return false;
            }

            if (!PrinterProperties.IsBiDirectionalCommunicationSupported ||
                !PrinterProperties.IsBiDirectionalCommunicationUp)
            {
                return false;
            }

            // In native colour management no profile is used, so none is needed.
            if (DestinationSettings.PrintColorManagementMode.Value == ColorManagementType.OFF)
            {
                return false;
            }

            var printerMedias = PrinterProperties.ValidMediaNames.Localized;

            var mediasHasProfiles = ColorManagement.Clc.GetValidProfileNames().ToList();

            var mediasMissingProfile = new List<string>();
            foreach (string media in printerMedias)
            {
                if (!mediasHasProfiles.Contains(media))
                {
                    mediasMissingProfile.Add(media);
                }
            }
            
            // As a side effect, a media that has a valid profile is made the print profile.
            if (mediasHasProfiles.Contains(mediaName))
            {
                DestinationSettings.PrintCLCProfile.Value = mediaName;
            }

            // Media not offered by the printer are never in the missing list and give false.
            return mediasMissingProfile.Contains(mediaName);
        }
    }
}
