/*
 * Copies destination settings into the writer part of a transfer-options structure, for one output
 * file or two. ApplyWriterOptions sets each target's output path and hands it to Apply, which
 * fills every format's sub-options whatever format is chosen. Apply gets the colour profile path
 * from GetIccPath and the commit flag from ShouldCommitFile, which looks at the target path's
 * drive.
 */
using System.Collections.Generic;
using System.IO;
using IxnoRel.Features.ColorManagement;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.Settings;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.IO.FileSystem.Browse;

namespace IxnoRel.StateMachine
{
    internal static class UpdateOutputFileSettings
    {
        /// <summary>
        /// filenames needs at least one entry, since index 0 is read unconditionally; only the
        /// first two names are used, and twoFiles is not touched when there is just one.
        /// </summary>
        internal static void ApplyWriterOptions(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options,
            DestinationSettings paramsDestination, IScannerPropertyInterface specsScanner, ScanModeType scanMode,
            List<string> filenames)
        {
            options.targetOptions.file1.baseOptions.outputPath = filenames[0];
            Apply(ref options.targetOptions.file1, paramsDestination, specsScanner, scanMode, filenames[0]);

            if (filenames.Count > 1)
            {
                options.targetOptions.twoFiles = true;
                options.targetOptions.file2.baseOptions.outputPath = filenames[1];
                Apply(ref options.targetOptions.file2, paramsDestination, specsScanner, scanMode, filenames[1]);
            }
        }

        /// <summary>
        /// Every format section is written regardless of FileFormat, so switching formats later
        /// needs no second pass.
        /// </summary>
        private static void Apply(ref AutoWriterOptions options, DestinationSettings paramsDestination,
            IScannerPropertyInterface specsScanner, ScanModeType scanMode, string filename)
        {
            options.fileFormat = paramsDestination.FileFormat.Value.ToTaskType();
            options.baseOptions.iccPath = GetIccPath(paramsDestination, specsScanner, scanMode);
            options.baseOptions.commitJob = ShouldCommitFile(filename);

            #region BMP

            // topUp is true only for BmpDirectionType.TopDown.
            options.bmpOptions.topUp = paramsDestination.BmpDirection.Value == BmpDirectionType.TopDown;

            #endregion

            #region Cals

            options.calsOptions.orientation = paramsDestination.CalsOrientation.Value.ToTaskType();

            #endregion

            #region JPG

            options.jpgOptions.quality = paramsDestination.JpegQuality.Value;

            #endregion

            #region JPG2000

            options.jpg2000Options.compressionMode = paramsDestination.Jpeg2000CompressionMode.Value.ToTaskType();
            // FormatType.Jpeg2000 gives a Jp2 subtype; any other format, including non-JPEG 2000 ones,
            // gives Jpx, which matters only when the format is JPEG 2000.
            options.jpg2000Options.subType = paramsDestination.FileFormat.Value == FormatType.Jpeg2000
                ? Jpeg2000SubType.Jp2
                : Jpeg2000SubType.Jpx;
            options.jpg2000Options.layers = paramsDestination.Jpeg2000ProgressiveScanLayers.Value;
            options.jpg2000Options.ratio = paramsDestination.Jpeg2000Ratio.Value;
            // The setting is in kilobytes and the writer takes bytes: a value of 500 becomes
            // 512000.
            options.jpg2000Options.sizeKb = paramsDestination.Jpeg2000FileSize.Value * 1024;

            #endregion

            #region Pdf

            // PdfArchive true selects PDF/A-1, false selects PDF 1.6.
            options.pdfOptions.version = paramsDestination.PdfArchive.Value ? PdfVersion.PdfA1 : PdfVersion.Pdf16;
            options.pdfOptions.flateCompression = paramsDestination.PdfLossless.Value;
            options.pdfOptions.jpgOptions.quality = paramsDestination.PdfQuality.Value;

            #endregion

            #region Tiff, Dwf

            // Bilevel modes use the bilevel compression setting, gray and colour modes the general
            // one; any other scan mode leaves compression unchanged.
            switch (scanMode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                {
                    options.tifOptions.compression = paramsDestination.TiffBwCompression.Value.ToTaskType();
                    break;
                }
                case ScanModeType.GRAYTONE:
                case ScanModeType.COLOR24BIT:
                case ScanModeType.COLORINDEXED:
                {
                    options.tifOptions.compression = paramsDestination.TiffCompression.Value.ToTaskType();
                    break;
                }
            }
            
            // Motorola byte order means big-endian TIFF output.
            options.tifOptions.motorolaFormat = paramsDestination.TiffByteOrder.Value == TiffByteOrderType.Motorola;
            options.tifOptions.bigTiff = paramsDestination.TiffUseBigTiff.Value;

            options.dwfOptions.tifOptions.compression = paramsDestination.DwfBwCompression.Value.ToTaskType();
            options.dwfOptions.jpgOptions.quality = paramsDestination.DwfQuality.Value;

            #endregion

            #region Png

            options.pngOptions.compression = paramsDestination.PngCompression.Value;

            #endregion
        }

        private static string GetIccPath(DestinationSettings paramsDestination, IScannerPropertyInterface specsScanner,
            ScanModeType scanMode)
        {
            // No profile is embedded unless the format supports ICC and the scan is colour; both
            // checks return an empty path.
            if (!paramsDestination.FileFormat.Value.SupportsIcc() || !scanMode.IsColor())
                return "";

            // Without scanner specs, or on a scanner with a single colour space, sRGB is used
            // regardless of the file setting.
            var colorSpace = specsScanner != null && specsScanner.SupportsMultipleColorSpaces
                ? paramsDestination.FileColorSpace.Value
                : ColorSpaceType.sRGB;

            switch (colorSpace)
            {
                case ColorSpaceType.DeviceRGB:
                    return paramsDestination.FileDeviceIccFile.Value;

                case ColorSpaceType.sRGB:
                    return GalretiaColorManagementInputIcc.IccSRGB;

                case ColorSpaceType.AdobeRGB:
                    return GalretiaColorManagementInputIcc.IccAdobeRGB;

                default:
                    // Unrecognised colour spaces are logged and yield an empty path instead of
                    // throwing.
                    Log.WriteLine(Log.Level.Error, $"Unknown color space ({paramsDestination.FileColorSpace.Value})");
                    return "";
            }
        }

        private static bool ShouldCommitFile(string path)
        {
            // Network paths starting with a double backslash are never committed; a local path is
            // committed only when its root drive is removable, e.g. E:\scan.tif on a removable E:\
            // gives true.
            return !path.StartsWith(@"\\") && DriveNode.IsRemovableDrive(new DriveInfo(Path.GetPathRoot(path)));
        }
    }
}
