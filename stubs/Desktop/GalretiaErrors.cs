// Stand-in for the maker's missing Galretia.Errors library (result codes shared by the task
// engine and the program). Written from its callers; the code layout is the one 007 QuaveBex
// GalretiaError.MakeCTXRESULT documents: bit 31 error, bits 25-26 category, bits 16-24 module,
// bits 0-15 value.
using System;

namespace Galretia.Errors
{
    /// <summary>
    /// UI and Internal errors are for support; Framework (the engine's own results) and Logic
    /// (the program's checks) carry a message for the user.
    /// </summary>
    public enum GalretiaErrorCategory
    {
        Framework = 0,
        UI = 1,
        Internal = 2,
        Logic = 3
    }

    public struct GalretiaResult : IEquatable<GalretiaResult>
    {
        public GalretiaResult(uint code)
        {
            Code = code;
        }

        public GalretiaResult(GalretiaErrorCategory category, ushort module, ushort value)
        {
            Code = 0x80000000u | (((uint)category & 3) << 25) | ((uint)(module & 0x1ff) << 16) | value;
        }

        public static GalretiaResult OK => new GalretiaResult(0);

        public uint Code { get; }
        public ushort Module => (ushort)((Code >> 16) & 0x1ff);
        public ushort Value => (ushort)(Code & 0xffff);
        public GalretiaErrorCategory Category => (GalretiaErrorCategory)((Code >> 25) & 3);

        public bool Equals(GalretiaResult other) => Code == other.Code;
        public override bool Equals(object obj) => obj is GalretiaResult other && Equals(other);
        public override int GetHashCode() => (int)Code;
        public static bool operator ==(GalretiaResult a, GalretiaResult b) => a.Code == b.Code;
        public static bool operator !=(GalretiaResult a, GalretiaResult b) => a.Code != b.Code;
        public override string ToString() => $"0x{Code:X8} ({Module}-{Value})";
    }

    public class GalretiaErrorException : Exception
    {
        public GalretiaErrorException(string message, GalretiaResult result) : base(message)
        {
            GalretiaResult = result;
        }

        public GalretiaResult GalretiaResult { get; }
    }

    /// <summary>
    /// The program's own (module IxnoRel) error values.
    /// </summary>
    public static class IxnoRelErrors
    {
        public const ushort Module = 0x40;

        public enum IxnoRelErrorValue
        {
            NoError = 0,
            ToMuchData,
            UnexpectedException,
            CreateTempDirFail,
            IXNOREL_FAILED_READING_SCANNER_SETTINGS,
            ZeroDimension,
            ScannerConnectionLost,
            UnknownScanner,
            OriginalSizeInvalid,
            FILE_READ_ERROR,
            CALC_INVALID_FILE_SIZE
        }

        public static GalretiaResult CreateGalretiaResult(IxnoRelErrorValue value)
        {
            if (value == IxnoRelErrorValue.NoError)
            {
                return GalretiaResult.OK;
            }
            return new GalretiaResult(GalretiaErrorCategory.Logic, Module, (ushort)value);
        }
    }
}
