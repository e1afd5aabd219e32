/*
 * Keeps input and output sizes tied together: RecalculateOutput uses the output size method to
 * decide whether the output scale is kept and the output size derived (AUTOSIZE) or the output
 * size kept and the scale derived (FIXEDSIZE). Each public Change method returns when IsInCall is
 * set, syncs the working copy from the engine, compares values with a 0.5 mm tolerance, adjusts
 * the size method, stores the new values, recalculates and submits. Editing a dimension that an
 * automatic size method controls switches that dimension to fixed, so a later detection does not
 * overwrite the user's value.
 */
using IxnoRel.Primitives;
using IxnoRel.Primitives.InputOutputFormat;
using GalretiaLog;
using System;
using System.Globalization;
using FeaturesPaperSeries = IxnoRel.Features.PaperSeries.PaperSeries;

namespace IxnoRel.Settings.SizePolicy
{
    public class TIInputOutputSizePolicy : InputOutputSizePolicy
    {
        public TIInputOutputSizePolicy(SizePolicySetup setup) : base(setup)
        {
        }

        /// <summary>
        /// Check if original value is changed with 0.5 mm since the paper format used as well as the length detection is never exactly accurate.
        /// If it changed within 0.5 mm we ignore it.
        /// </summary>
        private bool IsChanged(double orgValue, double newValue)
        {
            // The comparison is strict, so a difference of exactly 0.5 mm, after conversion into
            // the current unit, still counts as unchanged.
            return Math.Abs(orgValue - newValue) > this.Setup.Units.ConvertToCurrent(0.5, unitType.mm);
        }

        protected override void RecalculateOutput()
        {
            // Only AUTOSIZE and FIXEDSIZE are meaningful for output; AUTOWIDTH and AUTOLENGTH are
            // logged and leave the output untouched, and other methods do nothing.
            switch (settings.outputSizemethod)
            {
                case SizeMethodType.AUTOSIZE:
                    RecalculateOutputSize();
                    break;

                case SizeMethodType.FIXEDSIZE:
                    RecalculateOutputScale();
                    break;

                case SizeMethodType.AUTOWIDTH:
                case SizeMethodType.AUTOLENGTH:
                    Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid size method ({0})", settings.outputSizemethod));
                    break;
            }
        }

        /// <summary>
        /// Keeps the output size fixed and derives the scale through the paper series helper using
        /// temporary custom formats; a result outside the allowed range is clamped and the output
        /// size is then recomputed from the clamped scale, so size and scale stay consistent.
        /// </summary>
        protected override void RecalculateOutputScale()
        {
            InputOutputFormatSize inputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, this.settings.inputSizemethod, this.settings.inputWidth, this.settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale outputScale = new InputOutputFormatScale("", settings.outputScale, false);
            InputOutputFormatSize outputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, SizeMethodType.FIXEDSIZE, this.settings.outputWidth, this.settings.outputLength, GalretiaUnits.CurrentUnits);

            // recalc scale with individual parameters
            FeaturesPaperSeries.RecalculateOutputScale(inputFormat, outputFormat, outputScale);

            settings.outputScale = outputScale.Scale;
            // Deriving the scale from a size always makes the output method FIXEDSIZE, overriding
            // any method set just before the call.
            settings.outputSizemethod = SizeMethodType.FIXEDSIZE;
            if (outputScale.AutoScale)
                return;

            if (outputScale.Scale >= this.Setup.DestinationSettings.OutputScale.Min && outputScale.Scale <= this.Setup.DestinationSettings.OutputScale.Max)
                return; // everything fine

            // For example, with Max 4 a computed scale of 5 becomes 4, and the output width and
            // length below are recomputed for scale 4.
            settings.outputScale = Math.Min(this.Setup.DestinationSettings.OutputScale.Max, Math.Max(this.Setup.DestinationSettings.OutputScale.Min, outputScale.Scale));
            inputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, this.settings.inputSizemethod, this.settings.inputWidth, this.settings.inputLength, GalretiaUnits.CurrentUnits);
            outputScale = new InputOutputFormatScale("", settings.outputScale, false);
            outputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, SizeMethodType.FIXEDSIZE, this.settings.outputWidth, this.settings.outputLength, GalretiaUnits.CurrentUnits);
            FeaturesPaperSeries.RecalculateOutputSize(inputFormat, outputScale, outputFormat);
            this.settings.outputWidth = outputFormat.Width;
            this.settings.outputLength = outputFormat.Length;
        }

        /// <summary>
        /// The reverse of RecalculateOutputScale: the scale is kept, the output width and length
        /// are derived from the input size, and the output method becomes AUTOSIZE.
        /// </summary>
        protected override void RecalculateOutputSize()
        {
            InputOutputFormatSize inputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, settings.inputSizemethod, settings.inputWidth, settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale outputScale = new InputOutputFormatScale("", settings.outputScale, false);
            InputOutputFormatSize outputFormat = new InputOutputFormatSize("", PaperSeriesType.CUSTOM, SizeMethodType.FIXEDSIZE, settings.outputWidth, settings.outputLength, GalretiaUnits.CurrentUnits);

            FeaturesPaperSeries.RecalculateOutputSize(inputFormat, outputScale, outputFormat);

            settings.outputWidth = outputFormat.Width;
            settings.outputLength = outputFormat.Length;
            settings.outputSizemethod = SizeMethodType.AUTOSIZE;
        }

        public override void ChangeInputWidthOnly(double width)
        {
            if (IsInCall)
                return;

            SyncSizeParametersWithEngine();

            // The switch below forces a change even within tolerance, because leaving automatic
            // width is itself a change that must be submitted.
            bool changed = IsChanged(Setup.OriginalSettings.Width.Value, width);
            switch (settings.inputSizemethod)
            {
                // Typing a width ends automatic width: AUTOWIDTH becomes FIXEDSIZE and AUTOSIZE
                // keeps only automatic length.
                case SizeMethodType.AUTOWIDTH:
                    settings.inputSizemethod = SizeMethodType.FIXEDSIZE;
                    changed = true;
                    break;
                case SizeMethodType.AUTOSIZE:
                    settings.inputSizemethod = SizeMethodType.AUTOLENGTH;
                    changed = true;
                    break;
            }

            if (!changed)
                return;

            this.settings.inputWidth = width;
            RecalculateOutput();

            SubmitSizeParameters();
        }

        public override void ChangeInputLengthOnly(double length)
        {
            if (IsInCall)
                return;

            // Unlike the width case, a length within 0.5 mm of the stored one returns before the
            // size method is touched, so an automatic length stays automatic.
            if (!IsChanged(Setup.OriginalSettings.Length.Value, length))
                return;

            SyncSizeParametersWithEngine();

            switch (settings.inputSizemethod)
            {
                case SizeMethodType.AUTOLENGTH:
                    settings.inputSizemethod = SizeMethodType.FIXEDSIZE;
                    break;
                case SizeMethodType.AUTOSIZE:
                    settings.inputSizemethod = SizeMethodType.AUTOWIDTH;
                    break;
            }

            this.settings.inputLength = length;

            RecalculateOutput();

            SubmitSizeParameters();
        }

        public override void ChangeInputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;

            SyncSizeParametersWithEngine();

            bool changedXOffset = IsChanged(settings.inputXoffset, xoffset);
            bool changedYOffset = IsChanged(settings.inputYoffset, yoffset);
            bool changedWidth = IsChanged(settings.inputWidth, width);
            bool changedLength = IsChanged(settings.inputLength, length);

            SizeMethodType sizeMethod = this.settings.inputSizemethod;
            // Only the axes actually moved lose their automatic mode: under AUTOSIZE a
            // horizontal-only change gives AUTOLENGTH, a vertical-only change gives AUTOWIDTH,
            // both give FIXEDSIZE and no change keeps AUTOSIZE; the new values are stored in every
            // case.
            switch (sizeMethod)
            {
                case SizeMethodType.AUTOLENGTH:
                    if (changedYOffset || changedLength)
                    {
                        sizeMethod = SizeMethodType.FIXEDSIZE;
                    }
                    break;
                case SizeMethodType.AUTOWIDTH:
                    if (changedXOffset || changedWidth)
                    {
                        sizeMethod = SizeMethodType.FIXEDSIZE;
                    }
                    break;
                case SizeMethodType.AUTOSIZE:
                    if ((changedXOffset || changedWidth) && !(changedYOffset || changedLength))
                    {
                        sizeMethod = SizeMethodType.AUTOLENGTH;
                    }
                    else if ((changedYOffset || changedLength) && !(changedXOffset || changedWidth))
                    {
                        sizeMethod = SizeMethodType.AUTOWIDTH;
                    }
                    else if (changedXOffset || changedWidth || changedYOffset || changedLength)
                    {
                        sizeMethod = SizeMethodType.FIXEDSIZE;
                    }
                    break;
                case SizeMethodType.FIXEDSIZE:
                    // it retains the sizemethod
                    break;
            }

            this.settings.inputXoffset = xoffset;
            this.settings.inputYoffset = yoffset;
            this.settings.inputWidth = width;
            this.settings.inputLength = length;
            this.settings.inputSizemethod = sizeMethod;

            RecalculateOutput();

            SubmitSizeParameters();
        }

        public override void ChangeInputSizeMethod(SizeMethodType sm)
        {
            if (IsInCall)
                return;

            SyncSizeParametersWithEngine();
            this.settings.inputSizemethod = sm;

            // Without a detected size the existing width, length and offsets are kept under the
            // new method.
            if (Setup.DetectionResults.SizeDetected)
            {
                if (sm == SizeMethodType.AUTOWIDTH || sm == SizeMethodType.AUTOSIZE)
                {
                    // The width is computed before the length because CalculateLengthAndYOffset
                    // uses it to pick the possible snap lengths.
                    CalculateWidthAndXOffset(out settings.inputWidth, out settings.inputXoffset, this.settings.inputSizemethod);
                }
                if (sm == SizeMethodType.AUTOLENGTH || sm == SizeMethodType.AUTOSIZE)
                {
                    CalculateLengthAndYOffset(out settings.inputLength, out settings.inputYoffset, this.settings.inputWidth, this.settings.inputSizemethod);
                }
            }

            RecalculateOutput();
            SubmitSizeParameters();
        }

        public override void ChangeInputPaperFormat(InputOutputFormatSize format)
        {
            // A paper format carries no position, so both offsets are reset to zero and the
            // format's own size method is adopted.
            this.settings.inputXoffset = 0;
            this.settings.inputYoffset = 0;
            this.settings.inputWidth = format.Width;
            this.settings.inputLength = format.Length;
            this.settings.inputSizemethod = format.SizeMethod;

            RecalculateOutput();

            SubmitSizeParameters();
        }

        public override void ChangeOutputPaperFormat(InputOutputFormatBase format)
        {
            // A size format fixes the output dimensions and derives the scale;
            // RecalculateOutputScale then sets the method to FIXEDSIZE whatever the format
            // specified.
            if (format is InputOutputFormatSize)
            {
                InputOutputFormatSize sizeFormat = format as InputOutputFormatSize;
                settings.outputWidth = sizeFormat.Width;
                settings.outputLength = sizeFormat.Length;
                settings.outputSizemethod = sizeFormat.SizeMethod;

                RecalculateOutputScale();
            }
            else
            {
                InputOutputFormatScale scaleFormat = format as InputOutputFormatScale;

                // DO NOTHING! There is no guarantee that length/width is the same as this one.
                // size will only change when they change the input or output size.

                settings.outputScale = scaleFormat.Scale;

                // Recomputes the output size from the new scale and switches the output method to
                // AUTOSIZE.
                RecalculateOutputSize();
            }
            
            SubmitSizeParameters();
        }

        public override void ChangeOutputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;

            SyncSizeParametersWithEngine();

            bool changedXOffset = IsChanged(settings.outputXoffset, xoffset);
            bool changedYOffset = IsChanged(settings.outputYoffset, yoffset);
            bool changedWidth = IsChanged(settings.outputWidth, width);
            bool changedLength = IsChanged(settings.outputLength, length);

            // Returns only when nothing moved and the output is already fixed; under AUTOSIZE,
            // resubmitting the same values still switches the output to FIXEDSIZE through
            // RecalculateOutputScale.
            if (!changedXOffset && !changedYOffset && !changedWidth && !changedLength && settings.outputSizemethod == SizeMethodType.FIXEDSIZE)
                return;

            this.settings.outputWidth = width;
            this.settings.outputLength = length;
            this.settings.outputXoffset = xoffset;
            this.settings.outputYoffset = yoffset;

            RecalculateOutputScale();

            SubmitSizeParameters();
        }

        public override void ChangeOutputWidthOnly(double width)
        {
            if (IsInCall)
                return;

            // The tolerance check applies only to an already fixed output; under AUTOSIZE any
            // width, even an unchanged one, switches to FIXEDSIZE and derives a new scale.
            if (this.Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.FIXEDSIZE)
            {
                if (!IsChanged(this.Setup.DestinationSettings.OutputWidth.Value, width))
                    return;
            }

            SyncSizeParametersWithEngine();

            settings.outputWidth = width;
            RecalculateOutputScale();

            SubmitSizeParameters();
        }

        public override void ChangeOutputLengthOnly(double length)
        {
            if (IsInCall)
                return;

            // Same rule as for the width: the tolerance is used only when the output is already
            // FIXEDSIZE.
            if (this.Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.FIXEDSIZE)
            {
                if (!IsChanged(this.Setup.DestinationSettings.OutputLength.Value, length))
                    return;
            }

            SyncSizeParametersWithEngine();

            settings.outputLength = length;
            RecalculateOutputScale();

            SubmitSizeParameters();
        }

        public override void ChangeOutputSizeMethod(SizeMethodType sm)
        {
            if (IsInCall)
                return;

            // Compared against the engine value before syncing, so choosing the current method
            // submits nothing.
            if (this.Setup.DestinationSettings.OutputSizeMethod.Value == sm)
                return;

            SyncSizeParametersWithEngine();

            settings.outputSizemethod = sm;
            RecalculateOutput();

            SubmitSizeParameters();
        }

        public override void ChangeOutputScaleOnly(double scale)
        {
            if (IsInCall)
                return;

            // Under AUTOSIZE, scales closer than 0.01 to the current one are ignored, e.g. 1.005
            // against 1.0; under FIXEDSIZE any scale switches the output to AUTOSIZE, and
            // SubmitSizeParameters clamps it to the allowed range.
            if (this.Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.AUTOSIZE)
            {
                if (Math.Abs(scale - this.Setup.DestinationSettings.OutputScale.Value) < 0.01)
                    return;
            }

            SyncSizeParametersWithEngine();

            settings.outputScale = scale;
            RecalculateOutputSize();

            SubmitSizeParameters();
        }
    }
}
