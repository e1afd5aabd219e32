/*
 * Keeps the input scan area, the output paper size and the output scale of a one-dimensional scan
 * consistent as single values are edited. Most public Change methods return at once while IsInCall
 * is set, skip edits smaller than a tolerance, call SyncSizeParametersWithEngine, update
 * m_settings, pick a new size method and recalculate the dependent output values. Each then ends
 * with SubmitSizeParameters. RecalculateOutput chooses by output size method: AUTOSIZE derives the
 * output size from the scale, and FIXEDSIZE derives the scale from the size. The two paper-format
 * methods skip the IsInCall check and the sync step.
 */
using System;
using VelnoTia;
using System.Globalization;
using GalretiaLog;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Implements size policy for TrackIt (one-dimensional scanning).
    /// </summary>
    public class TIInputOutputSizePolicy : InputOutputSizePolicy
    {
        public TIInputOutputSizePolicy(GalretiaBusinessEngine engine, bool fileMode)
            : base(engine, fileMode)
        {
        }

        /// <summary>
        /// True only when the values differ by strictly more than 0.5 mm, converted to the current
        /// units. For example, 100.3 against 100.0 mm differs by 0.3, so it counts as unchanged.
        /// </summary>
        private static bool IsChanged(double orgValue, double newValue)
        {
            return Math.Abs(orgValue - newValue) > GalretiaUnits.Convert(0.5, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits);
        }
        /// <summary>
        /// Only AUTOSIZE and FIXEDSIZE recalculate. AUTOWIDTH and AUTOLENGTH write a DIE-level log
        /// entry and change nothing, and any other value falls through silently.
        /// </summary>
        protected override void RecalculateOutput()
        {
            switch (m_settings.outputSizemethod)
            {
                case SIZEMETHOD.AUTOSIZE:
                    RecalculateOutputSize();
                    break;
                case SIZEMETHOD.FIXEDSIZE:
                    RecalculateOutputScale();
                    break;
                case SIZEMETHOD.AUTOWIDTH: // not applicable in Trackit
                case SIZEMETHOD.AUTOLENGTH: // not applicable in Trackit
                    GalretiaLog.Log.WriteLine(Log.Level.DIE, String.Format(CultureInfo.InvariantCulture, "Invalid size method ({0})", m_settings.outputSizemethod));
                    break;
            }
        }
        /// <summary>
        /// Computes the scale that fits the input area onto the fixed output size. If that scale is
        /// outside the destination's allowed range, it keeps a clamped scale and recomputes the
        /// output size instead. Either way it leaves the output method as FIXEDSIZE.
        /// </summary>
        protected override void RecalculateOutputScale()
        {
            InputOutputFormatSize originalSize =
                new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, m_settings.inputSizemethod,
                                            m_settings.inputWidth, m_settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale originalScale =
                new InputOutputFormatScale("", m_settings.outputScale, false);
            InputOutputFormatSize outputSize =
                new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, SIZEMETHOD.FIXEDSIZE,
                                            m_settings.outputWidth, m_settings.outputLength, GalretiaUnits.CurrentUnits);
            GalretiaPaperSeries.RecalculateOutputScale(originalSize, outputSize, ref originalScale);
            if (originalScale.Scale >= m_destinationParams.OutputScale.Min && originalScale.Scale <= m_destinationParams.OutputScale.Max)
            {
                m_settings.outputScale = originalScale.Scale;
            }
            else
            { // Changes the output size to enable the selection of an acceptable output scale
                // Clamps the computed scale into [Min, Max]. With Min 25 and Max 400, a computed
                // 500 gives Max(25,500)=500 and then Min(400,500)=400, while a computed 10 gives
                // 25.
                double maxPossibleScale = Math.Min(m_destinationParams.OutputScale.Max, Math.Max(m_destinationParams.OutputScale.Min, originalScale.Scale));
                // The objects are rebuilt from m_settings, so the size calculation starts from the
                // stored settings and the clamped scale rather than from the objects passed by ref
                // in the first call.
                originalSize = new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, m_settings.inputSizemethod,
                                                            m_settings.inputWidth, m_settings.inputLength, GalretiaUnits.CurrentUnits);
                originalScale = new InputOutputFormatScale("", maxPossibleScale, false);
                outputSize = new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, SIZEMETHOD.FIXEDSIZE,
                                                        m_settings.outputWidth, m_settings.outputLength, GalretiaUnits.CurrentUnits);
                GalretiaPaperSeries.RecalculateOutputSize(originalSize, originalScale, ref outputSize);
                m_settings.outputWidth = outputSize.Width;
                m_settings.outputLength = outputSize.Length;
                m_settings.outputScale = maxPossibleScale;
            }
            // Set on both branches, so any output edit routed here, such as a width or length
            // change made under AUTOSIZE, leaves the output in FIXEDSIZE.
            m_settings.outputSizemethod = SIZEMETHOD.FIXEDSIZE;
        }

        /// <summary>
        /// Keeps the stored output scale and lets GalretiaPaperSeries compute the matching output
        /// width and length. The scale is not checked against the destination range here.
        /// </summary>
        protected override void RecalculateOutputSize()
        {
            InputOutputFormatSize originalSize =
                new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, m_settings.inputSizemethod,
                                            m_settings.inputWidth, m_settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale originalScale =
                new InputOutputFormatScale("", m_settings.outputScale, false);
            InputOutputFormatSize outputSize =
                new InputOutputFormatSize("", VelnoTia.PAPERSERIES.ANSI, SIZEMETHOD.FIXEDSIZE,
                                            m_settings.outputWidth, m_settings.outputLength, GalretiaUnits.CurrentUnits);
            GalretiaPaperSeries.RecalculateOutputSize(originalSize, originalScale, ref outputSize);
            m_settings.outputWidth = outputSize.Width;
            m_settings.outputLength = outputSize.Length;
            m_settings.outputSizemethod = SIZEMETHOD.AUTOSIZE;
        }

        public override void ChangeInputWidthOnly(double width)
        {
            if (IsInCall)
                return;
            // Compares against m_originalParams rather than m_settings, so the tolerance is
            // measured from the parameters the policy holds before syncing.
            if (!IsChanged(m_originalParams.Width.Value, width))
                return;
            SyncSizeParametersWithEngine();
            // Change of variable is easy with 1D scanning as no other parameters are changeable
            // ==> change size method accordingly
            switch (m_settings.inputSizemethod)
            {
                case SIZEMETHOD.AUTOWIDTH:
                    m_settings.inputSizemethod = SIZEMETHOD.FIXEDSIZE;
                    break;
                case SIZEMETHOD.AUTOSIZE:
                    m_settings.inputSizemethod = SIZEMETHOD.AUTOLENGTH;
                    break;
                default:
                    break;
            }

            m_settings.inputWidth = width;
            // Shifts the X offset by half the width change so the area stays centred. Widening
            // from 20 to 24 gives dw 4 and moves the offset 2 to the left.
            double dw = width - m_originalParams.Width.Value;
            m_settings.inputXoffset -= dw / 2.0;

            // The output is recalculated before submitting, so the engine receives matching input
            // and output values in one submission.
            RecalculateOutput();
            SubmitSizeParameters();
        }


        public override void ChangeInputLengthOnly(double length)
        {
            if (IsInCall)
                return;
            if (!IsChanged(m_originalParams.Length.Value, length))
                return;
            SyncSizeParametersWithEngine();
            // Change of variable is easy with 1D scanning as no other parameters are changeable
            // ==> change size method accordingly
            switch (m_settings.inputSizemethod)
            {
                case SIZEMETHOD.AUTOLENGTH:
                    m_settings.inputSizemethod = SIZEMETHOD.FIXEDSIZE;
                    break;
                case SIZEMETHOD.AUTOSIZE:
                    m_settings.inputSizemethod = SIZEMETHOD.AUTOWIDTH;
                    break;
                default:
                    break;
            }
            m_settings.inputLength = length;
            RecalculateOutput();
            SubmitSizeParameters();
        }
        public override void ChangeInputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;
            SyncSizeParametersWithEngine();
            // Change of variable depends on which input has been changed ==> change size method accordingly
            bool isOffsetXChanged = IsChanged(m_settings.inputXoffset, xoffset);
            bool isOffsetYChanged = IsChanged(m_settings.inputYoffset, yoffset);
            bool isWidthChanged = IsChanged(m_settings.inputWidth, width);
            bool isLengthChanged = IsChanged(m_settings.inputLength, length);

            SIZEMETHOD tmethod = m_settings.inputSizemethod;
            switch (tmethod)
            {
                case SIZEMETHOD.AUTOLENGTH:
                    if (isOffsetYChanged || isLengthChanged)
                        tmethod = SIZEMETHOD.FIXEDSIZE;
                    break;
                case SIZEMETHOD.AUTOWIDTH:
                    if (isOffsetXChanged || isWidthChanged)
                        tmethod = SIZEMETHOD.FIXEDSIZE;
                    break;
                case SIZEMETHOD.AUTOSIZE:
                    // Under AUTOSIZE, edits on the X axis alone (offset or width) give AUTOLENGTH,
                    // and edits on the Y axis alone give AUTOWIDTH. Edits on both axes give
                    // FIXEDSIZE, and no edit keeps AUTOSIZE.
                    if ((isOffsetXChanged || isWidthChanged) && !isOffsetYChanged && !isLengthChanged)
                    {
                        tmethod = SIZEMETHOD.AUTOLENGTH;
                    }
                    else if ((isOffsetYChanged || isLengthChanged) && !isOffsetXChanged && !isWidthChanged)
                    {
                        tmethod = SIZEMETHOD.AUTOWIDTH;
                    }
                    else if (isOffsetXChanged || isWidthChanged || isOffsetYChanged || isLengthChanged)
                    {
                        tmethod = SIZEMETHOD.FIXEDSIZE;
                    }
                    break;
                case SIZEMETHOD.FIXEDSIZE:
                    break;
                default:
                    break;
            }
            m_settings.inputXoffset = xoffset;
            m_settings.inputYoffset = yoffset;
            m_settings.inputWidth = width;
            m_settings.inputLength = length;
            m_settings.inputSizemethod = tmethod;
            RecalculateOutput();
            SubmitSizeParameters();
        }
        /// <summary>
        /// Switching to an automatic method copies the detected geometry for each axis that becomes
        /// automatic, but only when m_detectionParams reports a detected size. Otherwise only the
        /// method changes and the current values stay.
        /// </summary>
        public override void ChangeInputSizeMethod(SIZEMETHOD sm)
        {
            if (IsInCall)
                return;
            SyncSizeParametersWithEngine();
            switch (sm)
            {
                case SIZEMETHOD.AUTOSIZE:
                    if (m_detectionParams.SizeDetected)
                    {
                        m_settings.inputXoffset = m_detectionParams.Size.XOffset;
                        m_settings.inputYoffset = m_detectionParams.Size.YOffset;
                        m_settings.inputWidth = m_detectionParams.Size.Width;
                        // The detected length is adopted only if it differs from AutoScanLength by
                        // more than 0.05 inch. For example, with AutoScanLength 11.0 in and a
                        // detected 11.03 in, the existing input length is kept.
                        if (Math.Abs(AutoScanLength - m_detectionParams.Size.Length) > GalretiaUnits.Convert(0.05, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits))
                            m_settings.inputLength = m_detectionParams.Size.Length;
                    }
                    break;
                case SIZEMETHOD.AUTOLENGTH:
                    if (m_detectionParams.SizeDetected)
                    {
                        m_settings.inputYoffset = m_detectionParams.Size.YOffset;
                        if (Math.Abs(AutoScanLength - m_detectionParams.Size.Length) > GalretiaUnits.Convert(0.05, GalretiaUnits.unitType.inch, GalretiaUnits.CurrentUnits))
                            m_settings.inputLength = m_detectionParams.Size.Length;
                    }
                    break;
                case SIZEMETHOD.AUTOWIDTH:
                    if (m_detectionParams.SizeDetected)
                    {
                        m_settings.inputXoffset = m_detectionParams.Size.XOffset;
                        m_settings.inputWidth = m_detectionParams.Size.Width;
                    }
                    break;
                // FIXEDSIZE keeps whatever offsets and sizes are already in m_settings.
                case SIZEMETHOD.FIXEDSIZE:
                    break;
            }
            m_settings.inputSizemethod = sm;
            RecalculateOutput();
            SubmitSizeParameters();
        }


        public override void ChangeInputPaperFormat(InputOutputFormatSize format)
        {
            // Centres the format across the scan width. With MaxWidth 36 and a format width of 24,
            // the offset is 6. When MaxWidth is zero or negative, the offset is forced to 0.
            m_settings.inputXoffset = (MaxWidth - format.Width) / 2.0;
            if (MaxWidth <= 0.0)
                m_settings.inputXoffset = 0.0;
            m_settings.inputYoffset = 0.0;

            m_settings.inputWidth = format.Width;
            m_settings.inputLength = format.Length;
            // The format's own size method is adopted for the input, so choosing a format can also
            // switch between automatic and fixed input sizing.
            m_settings.inputSizemethod = format.SizeMethod;
            RecalculateOutput();
            SubmitSizeParameters();
        }

        public override void ChangeOutputPaperFormat(InputOutputFormatSize format)
        {
            m_settings.outputWidth = format.Width;
            m_settings.outputLength = format.Length;
            // RecalculateOutputScale on the next line sets the output method to FIXEDSIZE,
            // whatever value the format carries.
            m_settings.outputSizemethod = format.SizeMethod;
            RecalculateOutputScale();
            SubmitSizeParameters();
        }

        public override void ChangeOutputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;
            SyncSizeParametersWithEngine();

            bool isOXChanged = IsChanged(m_settings.outputXoffset, xoffset);
            bool isOYChanged = IsChanged(m_settings.outputYoffset, yoffset);
            bool isWidthChanged = IsChanged(m_settings.outputWidth, width);
            bool isLengthChanged = IsChanged(m_settings.outputLength, length);

            // Returns early only when nothing moved beyond the tolerance and the output is already
            // AUTOSIZE. Under FIXEDSIZE, an unchanged submission still recalculates the scale.
            if (!isOXChanged && !isOYChanged && !isWidthChanged && !isLengthChanged
                && m_settings.outputSizemethod == SIZEMETHOD.AUTOSIZE)
                return;

            // Offsets are stored as given. Only width and length feed the scale calculation in
            // RecalculateOutputScale.
            m_settings.outputWidth = width;
            m_settings.outputLength = length;
            m_settings.outputXoffset = xoffset;
            m_settings.outputYoffset = yoffset;

            RecalculateOutputScale();
            SubmitSizeParameters();
        }

        public override void ChangeOutputWidthOnly(double width)
        {
            if (IsInCall)
                return;
            // The tolerance check applies only under AUTOSIZE, against the destination's current
            // width. Under FIXEDSIZE every call recalculates the scale.
            if (m_destinationParams.OutputSizeMethod.Value == SIZEMETHOD.AUTOSIZE)
                if (!IsChanged(m_destinationParams.OutputWidth.Value, width))
                    return;
            SyncSizeParametersWithEngine();
            m_settings.outputWidth = width;
            RecalculateOutputScale();
            SubmitSizeParameters();
        }

        public override void ChangeOutputLengthOnly(double length)
        {
            if (IsInCall)
                return;
            // Same rule as for width: the length tolerance is skipped outside AUTOSIZE.
            if (m_destinationParams.OutputSizeMethod.Value == SIZEMETHOD.AUTOSIZE)
                if (!IsChanged(m_destinationParams.OutputLength.Value, length))
                    return;
            SyncSizeParametersWithEngine();
            m_settings.outputLength = length;
            RecalculateOutputScale();
            SubmitSizeParameters();
        }


        public override void ChangeOutputSizeMethod(SIZEMETHOD sm)
        {
            if (IsInCall)
                return;
            // Requesting the method already reported by m_destinationParams does nothing, so no
            // sync or submit happens.
            if (m_destinationParams.OutputSizeMethod.Value == sm)
                return;
            SyncSizeParametersWithEngine();
            m_settings.outputSizemethod = sm;
            // RecalculateOutput carries out the switch. AUTOSIZE keeps the scale and resizes the
            // output, FIXEDSIZE keeps the size and rescales, and AUTOWIDTH or AUTOLENGTH only
            // produce the DIE log entry.
            RecalculateOutput();
            SubmitSizeParameters();
        }

        public override void ChangeOutputScaleOnly(double scale)
        {
            if (IsInCall)
                return;
            // Under AUTOSIZE, scale edits smaller than 0.01 in absolute terms are ignored. Under
            // FIXEDSIZE, any scale edit goes through.
            if (m_destinationParams.OutputSizeMethod.Value == SIZEMETHOD.AUTOSIZE)
                if (Math.Abs(scale - m_destinationParams.OutputScale.Value) < 0.01)
                    return;
            SyncSizeParametersWithEngine();
            m_settings.outputScale = scale;
            // Deriving the size from the new scale switches the output to AUTOSIZE. Unlike
            // RecalculateOutputScale, this path does not clamp the scale to the destination range.
            RecalculateOutputSize();
            SubmitSizeParameters();
        }

    }
}
