using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.TaskWrapper.File
{
    /// <summary>
    /// Описывает выходной PDF2 формат.
    /// </summary>
    [StructLayout (LayoutKind.Sequential, CharSet=CharSet.Unicode),
     BestFitMapping (false)]
    public struct PDFWriter2Options
    {
        /// <summary>
        /// Версия PDF.
        /// </summary>
        public Pdf2Version version;

        /// <summary>
        /// Название PDF.
        /// </summary>
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst=256)]
        public string title;

        /// <summary>
        /// Метаданные PDF.
        /// </summary>
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst=1024)]
        public string metadata;

        /// <summary>
        /// Опции сжатия JPG.
        /// </summary>
        public JPGWriterOptions jpgOptions;

        /// <summary>
        /// Сжатие (Заменить все на JPG).
        /// </summary>
        public Boolean flateCompression;

        /// <summary>
        /// Each call builds a fresh value, so callers can change their copy freely. Title and
        /// metadata stay null here; with ByValTStr marshaling a null string goes to native code as
        /// an empty fixed buffer of 256 and 1024 characters.
        /// </summary>
        public static PDFWriter2Options Default {
            get {
                return new PDFWriter2Options () {
                    version         = Pdf2Version.PDF,
                    jpgOptions      = JPGWriterOptions.Default,
                    flateCompression= false
                };
            }
        }
    }

    public enum Pdf2Version
    {
        /// <summary>
        /// Declaration order sets the values PDF_A = 0 and PDF = 1, which native code reads;
        /// reordering changes the meaning.
        /// </summary>
        PDF_A, PDF
    }
}
