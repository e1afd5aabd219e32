/*
 * Keeps a scan's input area (OriginalSettings) and output area (DestinationSettings) consistent
 * while one of them is edited. Subclasses first copy the engine's current values into the working
 * `settings` struct with SyncSizeParametersWithEngine, then change and recalculate that copy, then
 * write the differing values back as history entries with SubmitSizeParameters. While IsInCall is
 * set, the public Change entry points return at once, so calls arriving during a submission are
 * ignored. The base class also computes width with x-offset and length with y-offset for each size
 * method, from detection results, paper sensor data or stored values, snapping detected sizes to
 * paper formats.
 */
using IxnoRel.Features;
using IxnoRel.Features.PaperSeries;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.InputOutputFormat;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using GalretiaLog;
using FeaturesPaperSeries = IxnoRel.Features.PaperSeries.PaperSeries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxnoRel.Settings.SizePolicy
{
    public abstract class InputOutputSizePolicy
    {
        /// <summary>
        /// Bundles every collaborator the policy reads or writes; Setup has a private setter, so
        /// the bundle is fixed once the constructor has run.
        /// </summary>
        public struct SizePolicySetup
        {
            public FeaturesPaperSeries PaperSeries { get; set; }
            public ScannerSettings ScannerSettings { get; set; }
            public OriginalSettings OriginalSettings { get; set; }
            public DestinationSettings DestinationSettings { get; set; }
            public FileReaderPropertyInterface FileReaderInterface { get; set; }
            public IScannerPropertyInterface ScannerInterface { get; set; }
            /// <summary>
            /// When true, SubmitSizeParameters writes width and length even when the size method
            /// would leave them automatic.
            /// </summary>
            public bool AlwaysOverwriteOriginalSettings { get; set; }
            public bool FileMode { get; set; }
            public PreferencesSettings PreferenceSettings { get; set; }
            public GalretiaUnits Units { get; set; }
            public DetectionResults DetectionResults { get; set; }
        }

        public SizePolicySetup Setup { get; private set; }
        /// <summary>
        /// When false, CalculateLengthAndYOffset returns a length and offset of 0 for AUTOLENGTH
        /// and AUTOSIZE on a real scanner.
        /// </summary>
        public bool CanDetectLength { get; set; }

        /// <summary>
        /// Working copy of the engine values: the input fields mirror OriginalSettings and the
        /// output fields mirror DestinationSettings, filled by SyncSizeParametersWithEngine and
        /// read back by SubmitSizeParameters.
        /// </summary>
        protected struct InputOutputSettings
        {
            public double inputXoffset;
            public double inputYoffset;
            public double inputWidth;
            public double inputLength;
            public SizeMethodType inputSizemethod;

            public double outputXoffset;
            public double outputYoffset;
            public double outputWidth;
            public double outputLength;
            public double outputScale;
            public SizeMethodType outputSizemethod;

        }
        /// <summary>
        /// A mutable struct field, so its members can be passed directly as out arguments, as
        /// ChangeInputSizeMethod does.
        /// </summary>
        protected InputOutputSettings settings;

        protected InputOutputSizePolicy(SizePolicySetup setup)
        {
            Setup = setup;
        }

        public abstract void ChangeInputSize(double xoffset, double yoffset, double width, double length);
        public abstract void ChangeInputWidthOnly(double width);
        public abstract void ChangeInputLengthOnly(double length);
        public abstract void ChangeInputSizeMethod(SizeMethodType sm);

        /// <summary>
        /// Only formats that are InputOutputFormatSize are applied; an unknown name or a scale-only
        /// format is ignored without any message.
        /// </summary>
        public void ChangeInputPaperFormat(string name)
        {
            if (IsInCall)
                return;

            // Syncing first means the typed overload starts from the current engine values for
            // every field it does not overwrite.
            SyncSizeParametersWithEngine();

            InputOutputFormatSize ioFormat = Setup.PaperSeries.FindFormat(name) as InputOutputFormatSize;
            if (ioFormat != null)
            {
                ChangeInputPaperFormat(ioFormat);
            }
        }

        public abstract void ChangeInputPaperFormat(InputOutputFormatSize format);

        public abstract void ChangeOutputSize(double xoffset, double yoffset, double width, double length);
        public abstract void ChangeOutputWidthOnly(double width);
        public abstract void ChangeOutputLengthOnly(double length);
        public abstract void ChangeOutputSizeMethod(SizeMethodType sm);

        /// <summary>
        /// Unlike the input variant, any format type is passed on here, so scale-only formats can
        /// also set the output.
        /// </summary>
        public void ChangeOutputPaperFormat(string name)
        {
            if (IsInCall)
                return;

            SyncSizeParametersWithEngine();

            InputOutputFormatBase format = Setup.PaperSeries.FindFormat(name);
            if (format != null)
            {
                ChangeOutputPaperFormat(format);
            }
        }

        public abstract void ChangeOutputPaperFormat(InputOutputFormatBase format);

        public abstract void ChangeOutputScaleOnly(double scale);

        protected abstract void RecalculateOutput();
        protected abstract void RecalculateOutputScale();
        protected abstract void RecalculateOutputSize();

        /// <summary>
        /// Re-entrancy flag, set only for the duration of SubmitSizeParameters.
        /// </summary>
        private bool _isInCall;
        
        protected bool IsInCall
        {
            get { return _isInCall; }
            set { _isInCall = value; }
        }

        /// <summary>
        /// Must run before the working copy is modified; fields left untouched then equal the
        /// engine values, and SubmitSizeParameters skips them instead of recording them as history.
        /// </summary>
        protected void SyncSizeParametersWithEngine()
        {
            this.settings.inputXoffset = Setup.OriginalSettings.XOffset.Value;
            this.settings.inputYoffset = Setup.OriginalSettings.YOffset.Value;
            this.settings.inputWidth = Setup.OriginalSettings.Width.Value;
            this.settings.inputLength = Setup.OriginalSettings.Length.Value;
            this.settings.inputSizemethod = Setup.OriginalSettings.SizeMethod.Value;
            this.settings.outputXoffset = Setup.DestinationSettings.OutputXOffset.Value;
            this.settings.outputYoffset = Setup.DestinationSettings.OutputYOffset.Value;
            this.settings.outputWidth = Setup.DestinationSettings.OutputWidth.Value;
            this.settings.outputLength = Setup.DestinationSettings.OutputLength.Value;
            this.settings.outputScale = Setup.DestinationSettings.OutputScale.Value;
            this.settings.outputSizemethod = Setup.DestinationSettings.OutputSizeMethod.Value;
        }

        /// <summary>
        /// Pushes the working copy into the engine one value at a time and records only the values
        /// that differ, so one edit yields a single batch of history entries.
        /// </summary>
        protected void SubmitSizeParameters()
        {
            if (IsInCall)
                return;

            IsInCall = true;

            OriginalSettings ioSettings = this.Setup.OriginalSettings;
            DestinationSettings ocSettings = this.Setup.DestinationSettings;

            // Clamps the scale into the allowed range before comparing; for example, with Min 0.25
            // and Max 4 a scale of 5 is stored as 4.
            this.settings.outputScale = Math.Max(this.settings.outputScale, ocSettings.OutputScale.Min);
            this.settings.outputScale = Math.Min(this.settings.outputScale, ocSettings.OutputScale.Max);

            if (this.settings.inputXoffset != ioSettings.XOffset.Value)
                ioSettings.XOffset.AddValueToHistory(this.settings.inputXoffset);
            if (this.settings.inputYoffset != ioSettings.YOffset.Value)
                ioSettings.YOffset.AddValueToHistory(this.settings.inputYoffset);
            if (this.settings.inputWidth != ioSettings.Width.Value)
            {
                // A width that the input size method detects automatically is not stored unless
                // AlwaysOverwriteOriginalSettings is set, so detected values do not replace the
                // user's stored width.
                if (Setup.AlwaysOverwriteOriginalSettings || !this.settings.inputSizemethod.HasAutoWidth())
                {
                    ioSettings.Width.AddValueToHistory(this.settings.inputWidth);
                }
            }
            if (this.settings.inputLength != ioSettings.Length.Value)
            {
                if (Setup.AlwaysOverwriteOriginalSettings || !this.settings.inputSizemethod.HasAutoLength())
                {
                    ioSettings.Length.AddValueToHistory(this.settings.inputLength);
                }
            }
            if (this.settings.inputSizemethod != ioSettings.SizeMethod.Value)
                ioSettings.SizeMethod.AddValueToHistory(this.settings.inputSizemethod);

            if (this.settings.outputXoffset != ocSettings.OutputXOffset.Value)
                ocSettings.OutputXOffset.AddValueToHistory(this.settings.outputXoffset);
            if (this.settings.outputYoffset != ocSettings.OutputYOffset.Value)
                ocSettings.OutputYOffset.AddValueToHistory(this.settings.outputYoffset);
            if (this.settings.outputWidth != ocSettings.OutputWidth.Value)
            {
                // The output width is skipped only when both the input and the output methods have
                // automatic width and AlwaysOverwriteOriginalSettings is off; a fixed method on
                // either side forces the write.
                if (Setup.AlwaysOverwriteOriginalSettings || !this.settings.inputSizemethod.HasAutoWidth() || !this.settings.outputSizemethod.HasAutoWidth())
                {
                    ocSettings.OutputWidth.AddValueToHistory(this.settings.outputWidth);
                }
            }
            if (this.settings.outputLength != ocSettings.OutputLength.Value)
            {
                if (Setup.AlwaysOverwriteOriginalSettings || !this.settings.inputSizemethod.HasAutoLength() || !this.settings.outputSizemethod.HasAutoLength())
                {
                    ocSettings.OutputLength.AddValueToHistory(this.settings.outputLength);
                }
            }
            if (this.settings.outputScale != ocSettings.OutputScale.Value)
                ocSettings.OutputScale.AddValueToHistory(this.settings.outputScale);
            if (this.settings.outputSizemethod != ocSettings.OutputSizeMethod.Value)
                ocSettings.OutputSizeMethod.AddValueToHistory(this.settings.outputSizemethod);

            // Commits the queued history entries as one batch after all fields are compared.
            HistoryActionManager.Instance.SubmitHistoryActions(true);

            IsInCall = false;
        }

        /// <summary>
        /// Picks the source of the input width and x-offset by size method; size methods not listed
        /// leave both at 0.
        /// </summary>
        public void CalculateWidthAndXOffset(out double width, out double offset, SizeMethodType sizeMethod)
        {
            width = 0;
            offset = 0;

            switch (sizeMethod)
            {
                case SizeMethodType.FIXEDSIZE:
                case SizeMethodType.AUTOLENGTH:
                    width = Setup.OriginalSettings.Width.Value;
                    // For a fixed width the offset is derived by OriginalSettings.CalculateOffsetX
                    // rather than taken from the stored XOffset, which only MANUAL uses.
                    offset = Setup.OriginalSettings.CalculateOffsetX();
                    break;
                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOSIZE:
                    width = Setup.DetectionResults.Size.Width;
                    offset = Setup.DetectionResults.Size.Left;
                    // A demo scanner has no real detection, so the full scanner width starting at
                    // 0 is used.
                    if (Setup.ScannerInterface.IsDemoScanner)
                    {
                        offset = 0;
                        width = Setup.ScannerInterface.MaxWidth;
                    }
                    else if (Setup.OriginalSettings.AutoSizeMethod.Value != AutoSizeMethodType.Software)
                    {
                        if (Setup.DetectionResults.SizeDetected)
                        {
                            double detectedWidth = width;
                            // Snaps the detected width to a paper format width; for example, a
                            // detected 208 snapped to 210 on a centre-loaded scanner moves the
                            // offset by (210 - 208) / 2 = 1, from 10 to 9, so the wider area stays
                            // centred on the paper.
                            width = Setup.PaperSeries.SnapWidth(width, Setup.OriginalSettings.AutoSizeMethod.Value, Setup.ScannerInterface.MaxWidth);
                            if (Setup.ScannerSettings.UsedLoadPosition == LoadPositionType.Center)
                            {
                                offset -= (width - detectedWidth) / 2;
                            }
                        }
                        else
                        {
                            // Without a detected size the width is estimated from the paper sensor
                            // bounds instead.
                            CalculateWidthBasedOnSensors(out width, out offset);
                        }
                    }
                    break;
                case SizeMethodType.MANUAL:
                    width = Setup.OriginalSettings.Width.Value;
                    offset = Setup.OriginalSettings.XOffset.Value;
                    break;
            }
        }

        /// <summary>
        /// Always false for Software auto-size; otherwise asks the paper series whether exactly one
        /// format fits between the inner and outer sensor widths.
        /// </summary>
        public bool DetectedUniquePaperSize()
        {
            if (Setup.OriginalSettings.AutoSizeMethod.Value == AutoSizeMethodType.Software)
            {
                return false;
            }

            PaperSensorData data = Setup.ScannerInterface.PaperSensorData;
            // Inner width: the narrowest span all readings agree on, e.g. MinimumRight 215 and
            // MaximumLeft 5 give 210, while MaximumRight 220 and MinimumLeft 0 give an outer width
            // of 220.
            double width = data.MinimumRight - data.MaximumLeft;
            double width_excl = data.MaximumRight - data.MinimumLeft;

            return Setup.PaperSeries.HasUniquePaperSize(width, width_excl, Setup.OriginalSettings.AutoSizeMethod.Value);
        }

        /// <summary>
        /// Determine which width size the detected size should snap to. For example, if the detected size is null but the paper figured a303.5x550 is used we should be able to determine that the size should snap to 303.5, instead of 150 or 148.7.
        /// </summary>
        public void CalculateWidthBasedOnSensors(out double width, out double offset)
        {
            PaperSensorData data = Setup.ScannerInterface.PaperSensorData;
            // The left edge is the leftmost sensor reading, so the offset covers the widest
            // possible paper position.
            offset = data.MinimumLeft;
            double width_min = data.MinimumRight - data.MaximumLeft;
            double width_max = data.MaximumRight - data.MinimumLeft;
            double maxScanWidth = Setup.ScannerInterface.MaxWidth;

            // Only logged, not clamped; the 1e-06 margin keeps floating-point rounding from
            // raising an error when the width equals the maximum.
            if (width_max > maxScanWidth + 1e-06)
            {
                Log.WriteLine(Log.Level.Error, string.Format("Detected Width ({0}) > Max Scan Width ({1})", width_max, maxScanWidth));
            }
            // A non-positive width is replaced by the full scan width so FindBestSnapTo always
            // receives a positive upper bound.
            if (width_max <= 0)
            {
                Log.WriteLine(Log.Level.Error, string.Format("Detected Width ({0}) <= 0", width_max));
                width_max = maxScanWidth;
            }

            width = Setup.PaperSeries.FindBestSnapTo(width_min, width_max, Setup.OriginalSettings.AutoSizeMethod.Value);
        }

        /// <summary>
        /// Callers pass the width already computed for the same size method, because it narrows the
        /// lengths that snapping may choose; size methods not listed leave both results at 0.
        /// </summary>
        public void CalculateLengthAndYOffset(out double length, out double offset, double width, SizeMethodType sizeMethod)
        {
            length = 0;
            offset = 0;

            switch (sizeMethod)
            {
                case SizeMethodType.FIXEDSIZE:
                case SizeMethodType.AUTOWIDTH:
                    // A fixed length always starts at the top, ignoring the stored YOffset, which
                    // only MANUAL uses.
                    length = Setup.OriginalSettings.Length.Value;
                    offset = 0;
                    break;
                case SizeMethodType.AUTOLENGTH:
                case SizeMethodType.AUTOSIZE:
                    if (Setup.ScannerInterface.IsDemoScanner)
                    {
                        offset = 0;
                        length = Setup.ScannerInterface.MaxLength;
                    }
                    else if (this.CanDetectLength)
                    {
                        length = Setup.DetectionResults.Size.Length;
                        offset = Setup.DetectionResults.Size.Top;

                        // first option available in the list will be chosen later anyway. That way we can choose the nearest size to the detected size
                        if (Setup.OriginalSettings.AutoSizeMethod.Value != AutoSizeMethodType.Software)
                        {
                            // The candidate lengths depend on the width passed in, so a wrong
                            // width yields a wrong set of options.
                            List<double> options = Setup.PaperSeries.FindPossibleLengths(width, Setup.OriginalSettings.AutoSizeMethod.Value);
                            if (options.Count > 0)
                            {
                                // Picks the option nearest to the detected length; OrderBy is
                                // stable, so on a tie the option listed first wins.
                                double snap_length = options.OrderBy(x => Math.Abs(x - Setup.DetectionResults.Size.Length)).First();
                                // we want to take into account that the detection is usually 0.5 mm too small by adding some offset ourselves.
                                // also try to center the paper in the y direction by the snap length
                                offset -= (snap_length - length) / 2;
                                // Keeps the area from starting above the top edge when the snapped
                                // length is much longer than the detected one.
                                offset = Math.Max(0, offset);
                                length = snap_length;
                            }
                        }
                    }
                    break;
                case SizeMethodType.MANUAL:
                    length = Setup.OriginalSettings.Length.Value;
                    offset = Setup.OriginalSettings.YOffset.Value;
                    break;
            }
        }
    }
}
