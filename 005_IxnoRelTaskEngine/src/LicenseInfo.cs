/*
 * Unpacks a 64-bit value into a license record: the high 32 bits become OobSeconds and the low 32
 * bits are flags read through one-bit sections. Create is the only way to build one.
 */
using System.Collections.Specialized;

namespace IxnoRel.TaskEngine
{
    public class LicenseInfo
    {
        BitVector32 license;

        private LicenseInfo()
        {
        }

        static BitVector32.Section hasLicenseSection = BitVector32.CreateSection(1);
        static BitVector32.Section copyAllowedSection = BitVector32.CreateSection(1, hasLicenseSection);

        /// <summary>
        /// Example: input 0x0000003C00000003 gives OobSeconds 60, and both HasLicense and
        /// CopyAllowed are true because bits 0 and 1 are set.
        /// </summary>
        public static LicenseInfo Create(ulong input)
        {
            uint oobInput = checked((uint)(input >> 32));
            uint licenseInput = checked((uint)(input & 0xffffffff));
            return new LicenseInfo()
            {
                OobSeconds = oobInput,
                license = new BitVector32((int)licenseInput)
            };
        }

        public long OobSeconds { get; private set; }
        public bool HasLicense => license[hasLicenseSection] == 1;
        public bool CopyAllowed => license[copyAllowedSection] == 1;
    }
}
