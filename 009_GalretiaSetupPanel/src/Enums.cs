/*
 * Shared enums for the panel's working mode and the operations that are validated.
 */
using System;

namespace Galretia.SetupPanel
{
    [Flags]
    public enum Mode
    {
        Scan = 0,
        Copy = 1,
        File = 2,
    }

    public enum ValidateOperation
    {
        Preview,
        Scan,
        Print,
        OpenFile,
        SaveFile,
        Share
    }
}
