using System;

namespace IxroRo.Interfaces
{
    /// <summary>
    /// Keeps what the application is doing, so the remote control can tell whether a dialog
    /// blocks remote scanning.
    /// </summary>
    public interface IStatusController
    {
        void AddTypeThatDoesNotBlockRemoteScanning(Type type);

        void EnterStatus(StatusMessage msg);

        void LeaveStatus(StatusMessage msg);

        StatusMessage GetStatus();
    }
}
