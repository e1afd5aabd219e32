using System;
using Microsoft.VisualBasic.Devices;

namespace TELSALIA.Logic.OS
{
    /// <summary>
    /// Options for working under normal OS and embedded OS to look the same.
    /// </summary>
    public static partial class SystemOptions
    {
        /// <summary>
        /// Used for debugging only. Allow running the application on
        /// a \"normal\" OS as it would run on an embedded system.
        /// </summary>
        public static bool IsEmbeddedEdition { get; set; }

        /// <summary>
        /// Cached after the first query, because ComputerInfo reads the OS name on every call.
        /// </summary>
        private static bool? isEmbeddedOS = null;                     
        /// <summary>
        /// Whether this OS is an embedded edition or not.
        /// </summary>
        public static bool IsEmbeddedOS 
        {
            get
            {
                if (!isEmbeddedOS.HasValue)
                {
                    var ci = new ComputerInfo();
                    // Decides by the substring "embedded" in the OS name, compared without regard
                    // to case.
                    isEmbeddedOS = ci.OSFullName.ToLower().Contains("embedded");
                }
                return isEmbeddedOS.Value;
            }
        }

                    
        public enum ModeEnum
        {
            Desktop, Embedded, SimulateEmbedded
        }

        /// <summary>
        /// IsEmbeddedEdition turns on embedded behaviour; if the OS is not an embedded one as well,
        /// it is only simulated.
        /// </summary>
        public static ModeEnum Mode
        {
            get
            {
                if (!IsEmbeddedEdition) return ModeEnum.Desktop;
                if (!IsEmbeddedOS) return ModeEnum.SimulateEmbedded;
                return ModeEnum.Embedded;
            }
        }
   }
}
