using System;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Flags enum: levels can be combined with bitwise OR, so each value must stay a distinct bit.
    /// </summary>
    [Flags]
    public enum SettingsLevelFlags
    {
        /// <summary>No flags.</summary>
        None = 0,

        /// <summary>Program settings.</summary>
        Program = 0x01,

        /// <summary>Scan settings.</summary>
        Scan = 0x02,

        /// <summary>File settings.</summary>
        File = 0x04,

        /// <summary>Predefined settings.</summary>
        Predefined = 0x08,
    }
}
