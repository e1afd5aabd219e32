/*
 * Sets where the original goes after scanning from a remote request. The data names an
 * OriginalMoveType member, which is mapped onto the matching eject method in the scanner settings.
 * Any member other than the two handled ones gives a Warning with a message instead of a change.
 */
using System;
using IxnoRel.Settings.Group;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Item;
using LanneVan;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class SetPositionAfterScanCommand : RemoteCommand
    {
        #region Public Properties

        public GalretiaScanOperations ScanOperations { get; set; }

        public NextimageForm MainForm { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SetPositionAfterScanCommand(CommandType type)
            : base(type)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void Execute()
        {
            MainForm.SetMode(Visible.Scan);
            // Enum.Parse is case-sensitive here and throws on a name that is not a member. A
            // numeric string also parses, even when it matches no named member.
            object originalMoveType = Enum.Parse(typeof(OriginalMoveType), Data);
            if (originalMoveType != null && originalMoveType is OriginalMoveType)
            {
                OriginalMoveType moveType = (OriginalMoveType) originalMoveType;
                // EJECTFRONT maps to the book-scan or duplex eject and EJECTBACK to the first-side or
                // standard simplex eject.
                switch (moveType)
                {
                    case OriginalMoveType.EJECTFRONT:
                        ScanOperations.ScannerSettings.EjectMethod.Value = EjectMethodType.EJECTFRONT;
                        break;
                    case OriginalMoveType.EJECTBACK:
                        ScanOperations.ScannerSettings.EjectMethod.Value = EjectMethodType.EJECTBACK;
                        break;
                    // Reached by any other member or an unnamed numeric value. The eject method is
                    // left unchanged and the reply carries a message with the sent text.
                    default:
                        CommandStatus = PipeCommandStatusType.Warning;
                        Result = string.Format("Trying to SetPositionAfterScanCommand to {0}", Data);
                        return;
                }
            }
            // Reached only after one of the two eject methods has been assigned.
            CommandStatus = PipeCommandStatusType.Ok;
        }

        #endregion Public Methods
    }
}
