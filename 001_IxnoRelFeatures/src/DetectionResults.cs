/*
 * Holds the results of automatic image analysis for a scan: alignment angle, black/white points,
 * enhance points, detected size, histogram and color map, plus values the user picked. Each result
 * has a Save method that stores it and sets its detected flag, and a Clear method that restores
 * defaults. ClearAll calls every Clear method and also empties the detector stack. The histogram
 * is tied to the scan mode it was computed for and is only returned while the current mode
 * matches. Any histogram change raises HistogramChanged.
 */
namespace IxnoRel.Features
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using IxnoRel.Primitives;
    using IxnoRel.TaskEngine;
    using TELSALIA.Logic.TaskWrapper.ImageTransfer;

    using DetectorStackType = System.Collections.Generic.Stack<DetectionType>;

    public class DetectionResults
    {
        private readonly UnitRectangle size = new UnitRectangle(GalretiaUnits.Scan);
        private double alignmentRaw;
        private int[] histogram;

        /// <summary>
        /// Starts at a value that differs from histogramModeCurrent's default of zero, so the modes
        /// do not match until HistogramSave records one.
        /// </summary>
        private ScanModeType histogramModeDetected = (ScanModeType)100;
        private ScanModeType histogramModeCurrent;
        private IndexedColorMap colorMap;

        public DetectionType CurrentAnalysis { get; set; }

        public void ClearAll()
        {
            AlignmentClear();
            BwPointClear();
            EnhanceBwClear();
            SizeClear();
            HistogramClear();
            ColorMapClear();
            PickerClear();
            DetectorStack.Clear();
        }

        public bool AlignmentDetected { get; private set; }

        public bool AlignmentMirror { get; set; }

        /// <summary>
        /// Mirroring negates the stored angle, so a saved 1.5 reads as -1.5 while AlignmentMirror
        /// is true. The raw value is kept, which means toggling the mirror never loses it.
        /// </summary>
        public double Alignment => AlignmentMirror ? -alignmentRaw : alignmentRaw;

        public void AlignmentClear()
        {
            AlignmentDetected = false;
            alignmentRaw = 0;
        }

        public void AlignmentSave(double alignment)
        {
            alignmentRaw = alignment;
            AlignmentDetected = true;
        }

        public byte PickedWhitePoint { get; set; }
        public byte PickedBlackPoint { get; set; }

        // RGB
        public Tuple<double, double, double> PickedGrayBalance { get; set; }

        /// <summary>
        /// Picker defaults are black 0, white 255 and a gray balance of 1 for each RGB channel.
        /// </summary>
        public void PickerClear()
        {
            PickedBlackPoint = 0;
            PickedWhitePoint = 255;
            PickedGrayBalance = Tuple.Create<double, double, double>(1, 1, 1);
        }

        public bool AutoBwPointDetected { get; private set; }

        public int WhitePoint { get; private set; }

        public int BlackPoint { get; private set; }

        /// <summary>
        /// Auto black/white points reset to the full 0..255 range. EnhanceBwClear, by contrast,
        /// resets both of its values to 0.
        /// </summary>
        public void BwPointClear()
        {
            AutoBwPointDetected = false;
            BlackPoint = 0;
            WhitePoint = 255;
        }

        public void BwPointSave(int black, int white)
        {
            AutoBwPointDetected = true;
            BlackPoint = black;
            WhitePoint = white;
        }

        public bool AutoEnhanceBwDetected { get; private set; }

        public int EnhanceBlack { get; private set; }

        public int EnhanceWhite { get; private set; }

        public void EnhanceBwClear()
        {
            AutoEnhanceBwDetected = false;
            EnhanceBlack = 0;
            EnhanceWhite = 0;
        }

        public void EnhanceBwSave(int black, int white)
        {
            EnhanceBlack = black;
            EnhanceWhite = white;
            AutoEnhanceBwDetected = true;
        }
        
        /// <summary>
        /// Size counts as detected only once a positive width is stored. SizeClear sets the width
        /// to zero, and WidthSave replaces a width that is not positive with one inch.
        /// </summary>
        public bool SizeDetected
        {
            get { return size.Width > 0; }
        }

        public UnitRectangle Size
        {
            get { return size; }
        }

        public void SizeClear()
        {
            // The chained assignment sets all four edges to 0 in one statement.
            size.Left = size.Length = size.Width = size.Top = 0;
        }

        public void SizeSave(TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult full, TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult detected, ScannerType scannerType)
        {
            WidthSave(full, detected);
            LengthSave(full, detected, scannerType);
        }

        /// <summary>
        /// The detected left and right edges are used only if detection has a result, left is
        /// non-negative and right is greater than left. The pixel values are converted at the
        /// detected horizontal dpi. Example in inches: left 150 and right 1350 at 300 dpi give Left
        /// 0.5 and Width 4. Otherwise the full scan width is used with Left set to 0.
        /// </summary>
        private void WidthSave(TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult full, TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult detected)
        {
            if (detected.hasResult && detected.left >= 0 && detected.right > detected.left)
            {
                size.Left = GalretiaUnits.Convert(detected.left, unitType.pixels, GalretiaUnits.CurrentUnits, detected.dpiX);
                size.Width = GalretiaUnits.Convert(detected.right - detected.left, unitType.pixels, GalretiaUnits.CurrentUnits, detected.dpiX);
            }
            else
            {
                size.Left = 0;
                size.Width = GalretiaUnits.Convert(full.right, unitType.pixels, GalretiaUnits.CurrentUnits, full.dpiX);
            }
            if (size.Width <= 0)
            {
                size.Width = GalretiaUnits.Convert(1, unitType.inch, GalretiaUnits.CurrentUnits, full.dpiX);
            }
        }

        /// <summary>
        /// Same as WidthSave but for the vertical axis, using top/bottom and dpiY.
        /// </summary>
        private void LengthSave(TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult full, TELSALIA.Logic.TaskWrapper.Filter.FilterSizeDetectResult detected, ScannerType scannerType)
        {
            if (detected.hasResult && detected.top >= 0 && detected.bottom > detected.top)
            {
                size.Top = GalretiaUnits.Convert(detected.top, unitType.pixels, GalretiaUnits.CurrentUnits, detected.dpiY);
                size.Length = GalretiaUnits.Convert(detected.bottom - detected.top, unitType.pixels, GalretiaUnits.CurrentUnits, detected.dpiY);
            }
            else
            {
                size.Top = 0;
                size.Length = GalretiaUnits.Convert(full.bottom, unitType.pixels, GalretiaUnits.CurrentUnits, full.dpiY);
            }
            if (size.Length <= 0)
            {
                size.Length = GalretiaUnits.Convert(1, unitType.inch, GalretiaUnits.CurrentUnits, full.dpiY);
            }
        }

        /// <summary>
        /// Returns null whenever the saved histogram's mode differs from the current mode, so
        /// callers must handle null even after a save.
        /// </summary>
        public int[] Histogram
        {
            get
            {
                if (histogramModeDetected != histogramModeCurrent)
                {
                    return null;
                }
                return histogram;
            }
        }

        public void HistogramClear()
        {
            histogram = null;
            NotifyHistogramChanged();
        }

        public void HistogramSave(ScanModeType mode,int[] histogramIn)
        {
            // Cloning stores a separate array, so later changes to the caller's array do not
            // affect the saved histogram. histogramIn must not be null.
            histogram = (int[])histogramIn.Clone();
            histogramModeDetected = mode;
            NotifyHistogramChanged();
        }

        public ScanModeType HistogramModeCurrent
        {
            // There is no getter. The event fires only on a real change, so listeners re-read
            // Histogram only when its result may differ.
            set
            {
                if (histogramModeCurrent != value)
                {
                    histogramModeCurrent = value;
                    NotifyHistogramChanged();
                }
            }
        }

        public delegate void HistogramChangedHandler();

        public event HistogramChangedHandler HistogramChanged;
        
        private void NotifyHistogramChanged()
        {
            HistogramChanged?.Invoke();
        }

        public bool ColorMapDetected { get; private set; }

        /// <summary>
        /// Returns a copy, so callers can edit it freely. Check ColorMapDetected first, because
        /// colorMap is null before a save and after ColorMapClear.
        /// </summary>
        public IndexedColorMap ColorMap => colorMap.Clone();

        public void ColorMapClear()
        {
            ColorMapDetected = false;
            colorMap = null;
        }

        /// <summary>
        /// Adds each palette entry's RGB; Add ignores duplicate colors. RestoreAndSortColors then
        /// rebuilds the indices as a nearest-color chain starting from black.
        /// </summary>
        public void ColorMapSave(RGBQUAD[] palette)
        {
            colorMap = new IndexedColorMap();
            foreach (RGBQUAD clr in palette)
            {
                colorMap.Add(Color.FromArgb(clr.rgbRed, clr.rgbGreen, clr.rgbBlue));
            }
            colorMap.RestoreAndSortColors(Color.Black);
            ColorMapDetected = true;
        }

        public DetectorStackType DetectorStack { get; private set; } = new DetectorStackType();
    }
}
