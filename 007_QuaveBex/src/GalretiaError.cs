/*
 * Packs a module id, an error number and a category into one 32-bit code, and takes such codes
 * apart again for logging and for text shown to the user. MakeCTXRESULT returns the code as
 * UInt32, but the split, format and getter methods take it as int, so codes with bit 31 set arrive
 * as negative numbers. SplitGalretiaErrorCode is the one decoder; the formatter and the three
 * getters call it and each keeps the parts it needs.
 */
using System;
using System.Resources;

using GalretiaLog;
using QuaveBex.Properties;

namespace QuaveBex
{
    /// <summary>
    /// Galretia error codes consist of a 1 bit unused, a 2 bit error category, a 9 bit error module, and 16 bit error number. 
    /// </summary>
    public static class GalretiaError
    {
        /// <summary>
        /// Packs bits 25-26 as category, bits 16-24 as module and bits 0-15 as number. For example
        /// IxnoRel (0x40), err 3, category ERROR_USER_CORRECTABLE gives 0x80400003.
        /// </summary>
        public static UInt32 MakeCTXRESULT(UInt16 module, UInt32 err, GalretiaErrorCategory category)
        {
            // Warnings leave bit 31 clear, so they stay positive when read as an int. For example,
            // module 0x41, err 5 and WARNING give 0x06000000 + 0x00410000 + 5 = 0x06410005.
            if (GalretiaErrorCategory.WARNING == category)
            {
                // Each part is masked to its field width, so a larger input is cut short instead
                // of spilling into the next field: err 0x10001 is stored as 1.
                return (((UInt32)(category) & 3) << (25))
                        + (UInt32)((module & 0x1ff) << 16)
                        + (UInt16)(err);
            }
            // Error
            return (UInt32)(0xFFFFFFFF80000000 + (((UInt32)(category) & 3) << (25))
                    + (UInt32)((module & 0x1ff) << 16)
                    + (UInt16)(err));
        }

        /// <summary>
        /// Without explicit values the members count up from NONE, so ERROR_ZERO_DIMENSION is 7 and
        /// ERROR_SCANNER_CONNECTION is 8, well inside the 16-bit number field.
        /// </summary>
        public enum ErrorCodesIxnoRel
        {
            NONE = 0,
            ERROR_TOO_MUCH_DATA,
            ERROR_CREATING_TE,
            ERROR_CANCELING_TASK,
            ERROR_PERFORMING_TASK,
            ERROR_CREATING_FOLDER,
            ERROR_READING_SETTINGS_FILE,
            ERROR_ZERO_DIMENSION,
            ERROR_SCANNER_CONNECTION
        }

        /// <summary>
        /// The declared order gives the values 0 to 3, which is what the two-bit category field
        /// holds and what SplitGalretiaErrorCode maps back. Reordering the members therefore
        /// changes how existing codes decode.
        /// </summary>
        public enum GalretiaErrorCategory
        {
            ERROR_USER_CORRECTABLE,
            ERROR_SUPPORT_CORRECTABLE,
            ERROR_RD_CORRECTABLE,
            WARNING
        }

        // Moduleid
        public enum ModuleNumbers
        {
            /// <summary>
            /// Module ids must stay below 0x200 to fit the 9-bit module field.
            /// </summary>
            IxnoRel = 0x40,
            Nextimage = 0x41,
            Touchimage = 0x42,
            GalretiaSetupPanel = 0x43
        }

        public static void SplitGalretiaErrorCode(int galretiaErrorCode, out UInt16 value, out UInt16 module, out GalretiaErrorCategory category)
        {
            // Bit 31 is never read, so whether a code is an error comes only from the category
            // bits. For example, 0x80400003 (negative as an int) splits into value 3, module 0x40
            // and ERROR_USER_CORRECTABLE.
            value = (UInt16)(galretiaErrorCode & 0xffff);
            module = (UInt16)((galretiaErrorCode & 0x1ff0000) >> 16);
            UInt16 categoryraw = (UInt16)(((galretiaErrorCode >> 25) & 3));
            switch (categoryraw)
            {
                case 0:
                    category = GalretiaErrorCategory.ERROR_USER_CORRECTABLE;
                    break;
                case 1:
                    category = GalretiaErrorCategory.ERROR_SUPPORT_CORRECTABLE;
                    break;
                case 2:
                    category = GalretiaErrorCategory.ERROR_RD_CORRECTABLE;
                    break;
                case 3:
                    category = GalretiaErrorCategory.WARNING;
                    break;
                default:
                    category = GalretiaErrorCategory.ERROR_RD_CORRECTABLE;
                    Log.WriteLine(Log.Level.error, "Invalid error category");
                    break;
            }
        }

        public static string FormatGalretiaError(int galretiaErrorCode, String message)
        {
            UInt16 value;
            UInt16 module;
            GalretiaErrorCategory category;
            SplitGalretiaErrorCode(galretiaErrorCode, out value, out module, out category);

            // User-correctable errors and warnings keep the caller's message, while the support
            // and RD categories replace it with the generic resource text.
            switch (category)
            {
                case GalretiaErrorCategory.ERROR_USER_CORRECTABLE:
                case GalretiaErrorCategory.WARNING:
                    break;
                case GalretiaErrorCategory.ERROR_SUPPORT_CORRECTABLE:
                case GalretiaErrorCategory.ERROR_RD_CORRECTABLE:
                    message = QuaveBex.Properties.Resources.ErrorGeneric;
                    break;
                default:
                    Log.WriteLine(Log.Level.error, string.Format("Invalid category ({0}).", category));
                    break;
            }
            // The module and the number are printed in decimal, so 0x80400003 becomes "64-3", then
            // a newline and the message.
            return string.Format("{0}-{1}\n{2}", module, value, message);
        }

        /// <summary>
        /// Each getter decodes the whole code and throws away two of the three parts.
        /// </summary>
        public static UInt16 GetErrorNumber(int galretiaErrorCode)
        {
            UInt16 value;
            UInt16 module;
            GalretiaErrorCategory category;
            GalretiaError.SplitGalretiaErrorCode(galretiaErrorCode, out value, out module, out category);

            return value;
        }

        public static UInt16 GetErrorModule(int galretiaErrorCode)
        {
            UInt16 value;
            UInt16 module;
            GalretiaErrorCategory category;
            GalretiaError.SplitGalretiaErrorCode(galretiaErrorCode, out value, out module, out category);

            return module;
        }

        public static GalretiaErrorCategory GetErrorCategory(int galretiaErrorCode)
        {
            UInt16 value;
            UInt16 module;
            GalretiaErrorCategory category;
            GalretiaError.SplitGalretiaErrorCode(galretiaErrorCode, out value, out module, out category);

            return category;
        }
    }


}
