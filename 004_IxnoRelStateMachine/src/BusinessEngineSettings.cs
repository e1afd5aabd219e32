using IxnoRel.Features;
using IxnoRel.TaskEngine;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using TELSALIA.Logic.OS;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Plain settings struct: a default instance has HidePrintersWithoutProfile false and a null
    /// DriverSetup, so readers must cope with a missing driver setup.
    /// </summary>
    public struct BusinessEngineSettings
    {
        /// <summary>
        /// bool to indicate if the Printer selection screen should show printers without Profiles, profiles that are not in the 
        ///  features library
        ///  false if only printers with enabled profiles should be displayed</summary>
        public bool HidePrintersWithoutProfile { get; set; }

        public DriverSetup DriverSetup { get; set; }

    }
}
